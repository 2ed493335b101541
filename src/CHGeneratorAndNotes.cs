using UnityEngine;

public class CHGeneratorAndNotes : MonoBehaviour
{
	public Generator generator;

	public Note[] notes;

	public bool generatorActivated;

	public bool generatorIsRunning;

	private void Start()
	{
	}

	/// <summary>
	/// The first frame the generator runs (or generatorActivated is set from elsewhere) is handled
	/// once: the flag is cleared, running is set and all notes become readable.
	/// </summary>
	private void Update()
	{
		// The running generator raises it: nothing else ever set generatorActivated.
		if (generatorActivated || (!generatorIsRunning && generator.active))
		{
			generatorActivated = false;
			generatorIsRunning = true;
			MakeNotesReadable();
		}
	}

	/// <summary>
	/// Every entry in notes must be assigned, or this throws.
	/// </summary>
	public void MakeNotesReadable()
	{
		for (int i = 0; i < notes.Length; i++)
		{
			notes[i].isReadable = true;
		}
	}
}
