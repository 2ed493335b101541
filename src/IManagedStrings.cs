/// <summary>
/// An object registered with the StringManager; LoadStrings is called whenever the language table
/// is (re)loaded so the object can fetch its texts by id.
/// </summary>
public interface IManagedStrings
{
    void LoadStrings();
}
