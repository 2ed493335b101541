/*
 * Loads the localized text table from one of five XML text assets and hands strings to registered
 * objects. Awake reads the file for the current options language into gameStrings; ChangeLanguage
 * clears and refills it, and LoadAllManagedStrings then makes each registered object pull its text
 * through GetString.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;

public class StringManager : MonoBehaviour
{
    public Dictionary<string, string> gameStrings;
    public List<IManagedStrings> managedStringList;

    public TextAsset gameText_Eng, gameText_Fr, gameText_De, gameText_Ru, gameText_Es;
    public TextAsset currentLanguageFile;

    private void Awake()
    {
        gameStrings = new Dictionary<string, string>();
        managedStringList = new List<IManagedStrings>();
        currentLanguageFile = GetLanguageFile(GameController.gc.options.currentLanguage);
        Debug.Log("Reading strings from file");
        ReadStringsFromFile(currentLanguageFile);
        Debug.Log("strings read from file: " + gameStrings.Count);
    }

    void Start ()
    {
        
    }
	
    public TextAsset GetLanguageFile(OptionsManager.Language language)
    {
        // Unknown languages fall back to the English asset.
        switch(language)
        {
            case (OptionsManager.Language.English):
                return gameText_Eng;
            case (OptionsManager.Language.French):
                return gameText_Fr;
            case (OptionsManager.Language.German):
                return gameText_De;
            case (OptionsManager.Language.Russian):
                return gameText_Ru;
            case (OptionsManager.Language.Spanish):
                return gameText_Es;
            default:
                return gameText_Eng;
        }
    }

    public void ReadStringsFromFile(TextAsset file)
    {
        XmlReader reader = XmlReader.Create(new System.IO.StringReader(file.text));
        while (reader.Read())
        {
            // Every node with attributes is an entry: its first attribute is the id and ReadString
            // takes its text content, so an element with first attribute greeting and content
            // Hello maps greeting to Hello. A repeated id makes Add throw.
            if (reader.HasAttributes)
            {
                string id = reader.GetAttribute(0);
                string text = reader.ReadString();
                gameStrings.Add(id, text);
            }
        }
    }

    public void RegisterManageStringObject(IManagedStrings ims)
    {
        if(!managedStringList.Contains(ims))
        {
            managedStringList.Add(ims);
        }
    }

    public System.Collections.IEnumerator LoadAllManagedStrings()
    {
        // Waiting to the frame's end means objects that register during this frame, such as in
        // Start after a scene load, are already listed.
        yield return new WaitForEndOfFrame();
        foreach(IManagedStrings ims in managedStringList)
        {
            ims.LoadStrings();
        }
        Debug.Log("strings loaded: count = " + managedStringList.Count);
    }

    public string GetString(string id)
    {
        // Missing and empty entries both come back as null.
        if (gameStrings.ContainsKey(id) && gameStrings[id] != string.Empty)
        {
            return gameStrings[id];
        } 
        else
        {
            return null;
        }
    }
}
