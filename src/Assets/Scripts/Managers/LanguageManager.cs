/*
 * Loads every language from the "languages" resource and keeps one active. Switching language
 * reloads the level data from that language's level file through LevelsManager and raises
 * LanguageChanged so UI can refresh. The chosen id is saved in PlayerPrefs and restored in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class LanguageManager : MonoBehaviour 
{
    public delegate void LangDelegate();
    public static LanguageManager Instance;

    public Language ActiveLanguage;
    public List<Language> Languages = new List<Language>();
	void Awake() 
    {
        Instance = this;
        ParseAllLanguages();
        // Restores the saved id, defaulting to 0; if no parsed language has that id,
        // ActiveLanguage stays unset.
        SetLanguage(PlayerPrefs.GetInt("Language",0));
	}

    public event LangDelegate LanguageChanged;
	// Use this for initialization
	void Start () 
    {
        UpdateLevelData();
	}

    /// <summary>
    /// Does nothing until LevelsManager exists, which is why Start repeats the call after Awake.
    /// </summary>
    void UpdateLevelData()
    {
        if (LevelsManager.Instance == null)
            return;

        // ParseAllLevels saves completion flags first, and UpdateActiveDatas then points the
        // active selection at the newly parsed objects by id.
        LevelsManager.Instance.ParseAllLevels(ActiveLanguage.LevelJsonName);
        LevelsManager.Instance.UpdateActiveDatas();
    }

    /// <summary>
    /// Returns false and changes nothing when no language has this id.
    /// </summary>
    bool SetLanguage(int id)
    {
        for (int a = 0; a < Languages.Count; a++)
        {
            if (Languages[a].Id == id)
            {
                ActiveLanguage = Languages[a];
                UpdateLevelData();
                UpdateUI();
                return true;
            }
        }
        return false;
    }

    void UpdateUI()
    {
        if (LanguageChanged != null)
            LanguageChanged();
    }

    /// <summary>
    /// The id is persisted only when SetLanguage accepted it.
    /// </summary>
    public void ChangeLanguage(int id)
    {
        if (SetLanguage(id))
        {
            PlayerPrefs.SetInt("Language", id);
        }
    }

    /// <summary>
    /// Gives the list position of the active language, or 0 if it is not found.
    /// </summary>
    public int GetIndexOfLanguage()
    {

        for (int a = 0; a < Languages.Count; a++)
        {
            if (Languages[a].Id == ActiveLanguage.Id)
            {
                return a;
            }
        }

        return 0;
    }


    /// <summary>
    /// Expects a "Languages" array whose entries hold LevelJsonName, Name, Id and a Words object of
    /// string pairs.
    /// </summary>
    void ParseAllLanguages()
    {
        TextAsset json_File = Resources.Load<TextAsset>("languages");
        JSONNode json_Node = JSONNode.Parse(json_File.text);

        JSONArray languages = json_Node["Languages"].AsArray;

        for (int a = 0; a < languages.Count; a++)
        {
            Language newLanguage = new Language();
            newLanguage.LevelJsonName = languages[a]["LevelJsonName"].Value;
            newLanguage.Name = languages[a]["Name"].Value;
            newLanguage.Id = languages[a]["Id"].AsInt;
            JSONClass words = languages[a]["Words"].AsObject;
            newLanguage.Words = new Dictionary<string, string>();
            foreach (KeyValuePair<string,JSONNode> item in words)
            {
                newLanguage.Words.Add(item.Key, item.Value.Value);
            }
            Languages.Add(newLanguage);
        }
    }
}
