/*
 * Shows three Note journals one at a time, in order. A journal counts as shown when its mesh
 * renderer, collider and child light are all enabled. Each frame, once the current journal's
 * hasBeenRead flag is set, that journal is hidden and the next one shown. After the third,
 * currentJournal becomes 0 and the outer bunker door is unlocked and opened. currentJournal is
 * saved, and OnLoad rebuilds which journal is visible from it.
 */
using UnityEngine;

public class ChapelJournals : MonoBehaviour, ISaveLoad
{

    public Note journal1;
    public Note journal2;
    public Note journal3;

    /// <summary>
    /// Values 1 to 3 name the journal now shown. 0 means all three have been read.
    /// </summary>
    public int currentJournal;

    public Door bunkerDoorOuter;
    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.save.RegisterSaveObject(this);
        // Start makes the first journal current, so a loaded value holds only if OnLoad runs after
        // Start.
        currentJournal = 1;

        //enable and disable items
        journal1.GetComponent<MeshRenderer>().enabled = true;
        journal1.GetComponent<Collider>().enabled = true;
        journal1.GetComponentInChildren<Light>().enabled = true;

        journal2.GetComponent<MeshRenderer>().enabled = false;
        journal2.GetComponent<Collider>().enabled = false;
        journal2.GetComponentInChildren<Light>().enabled = false;

        journal3.GetComponent<MeshRenderer>().enabled = false;
        journal3.GetComponent<Collider>().enabled = false;
        journal3.GetComponentInChildren<Light>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The else-if chain advances at most one step per frame. With currentJournal 0 no branch
        // matches, so the bunker door is opened only once.
        if (currentJournal == 1 && journal1.hasBeenRead)
        {

            journal1.GetComponent<MeshRenderer>().enabled = false;
            journal1.GetComponent<Collider>().enabled = false;
            journal1.GetComponentInChildren<Light>().enabled = false;

            journal2.GetComponent<MeshRenderer>().enabled = true;
            journal2.GetComponent<Collider>().enabled = true;
            journal2.GetComponentInChildren<Light>().enabled = true;
            currentJournal = 2;
        }
        else if (currentJournal == 2 && journal2.hasBeenRead)
        {

            journal2.GetComponent<MeshRenderer>().enabled = false;
            journal2.GetComponent<Collider>().enabled = false;
            journal2.GetComponentInChildren<Light>().enabled = false;

            journal3.GetComponent<MeshRenderer>().enabled = true;
            journal3.GetComponent<Collider>().enabled = true;
            journal3.GetComponentInChildren<Light>().enabled = true;
            currentJournal = 3;
        }
        else if (currentJournal == 3 && journal3.hasBeenRead)
        {

            journal3.GetComponent<MeshRenderer>().enabled = false;
            journal3.GetComponent<Collider>().enabled = false;
            journal3.GetComponentInChildren<Light>().enabled = false;
            currentJournal = 0;

            bunkerDoorOuter.UnlockDoor();
            bunkerDoorOuter.OpenDoor();
        }
    }

    public void OnSave(string file)
    {
        ES2.Save<int>(currentJournal, file + "?tag=chapelJournals_currentJournal");
        Debug.Log("Saving: chapelJournals_currentJournal" + currentJournal);
    }

    public void OnLoad(string file)
    {
        currentJournal = ES2.Load<int>(file + "?tag=chapelJournals_currentJournal");
        Debug.Log("Loading: chapelJournals_currentJournal: " + currentJournal);

        // 0 means the sequence is finished, so all three journals are hidden.
        if (currentJournal == 0)
        {
            //disable all the journals
            journal1.GetComponent<MeshRenderer>().enabled = false;
            journal1.GetComponent<Collider>().enabled = false;
            journal1.GetComponentInChildren<Light>().enabled = false;

            journal2.GetComponent<MeshRenderer>().enabled = false;
            journal2.GetComponent<Collider>().enabled = false;
            journal2.GetComponentInChildren<Light>().enabled = false;

            journal3.GetComponent<MeshRenderer>().enabled = false;
            journal3.GetComponent<Collider>().enabled = false;
            journal3.GetComponentInChildren<Light>().enabled = false;
        }
        else
        {
            // The journals before the current one were read, so only the current one is shown.
            Note[] journals = { journal1, journal2, journal3 };
            for (int i = 0; i < journals.Length; i++)
            {
                // Example: with currentJournal 2, only index 1 (journal2) is visible, and journal1
                // and journal3 are hidden.
                bool current = i + 1 == currentJournal;
                journals[i].GetComponent<MeshRenderer>().enabled = current;
                journals[i].GetComponent<Collider>().enabled = current;
                journals[i].GetComponentInChildren<Light>().enabled = current;
            }
        }

    }
}
