/// <summary>
/// An object registered with the SaveManager. file is the save file name; each object stores and
/// reads its own tags in it.
/// </summary>
public interface ISaveLoad
{
    void OnSave(string file);

    void OnLoad(string file);
}
