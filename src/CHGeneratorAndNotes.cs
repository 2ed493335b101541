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
	/// Setting generatorActivated from elsewhere is handled on the next frame, once: it is cleared,
	/// running is set and all notes become readable.
	/// </summary>
	private void Update()
	{
		if (generatorActivated)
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
