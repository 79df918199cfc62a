/*
 * Keeps the city, mission group and mission tree parsed from a levels JSON resource, plus which of
 * each is active. Each Active property setter raises its matching event, so every move through the
 * tree notifies listeners in city, group, mission order. Completion flags are saved to PlayerPrefs
 * as JSON that mirrors the tree by position and are laid back onto freshly parsed data, which lets
 * LanguageManager reload another language's level file without losing progress. Mission ids double
 * as list positions for next and previous moves.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;


public class LevelsManager : MonoBehaviour
{
    public static LevelsManager Instance;
    public List<City> Cities;
    private City _activeCity;
    private MissionGroup _missionGroup;
    private Mission _mission;

    /// <summary>
    /// Last saved completion JSON; read in Awake and rewritten by every SaveGame call.
    /// </summary>
    private string SavedLevelDataJson;

    public event CityDelegate CityChanged;
    public event MissionGroupDelegate MissionGroupChanged;
    public event MissionDelegate MissionChanged;

    /// <summary>
    /// The setter raises CityChanged on every assignment, even when the same city is set again.
    /// </summary>
    public City ActiveCity
    {
        get { return _activeCity; }
        set
        {
            _activeCity = value;
            OnCityChanged();
        }
    }

    public MissionGroup ActiveMissionGroup
    {
        get { return _missionGroup; }
        set
        {
            _missionGroup = value;
            OnMissionGroupChanged();
        }
    }
    public Mission ActiveMission
    {
        get { return _mission; }
        set
        {
            _mission = value;
            OnMissionChanged();
        }
    }


    /// <summary>
    /// Loads the save before parsing so ParseAllLevels can apply it; "levels-en" is used until
    /// LanguageManager asks for another file.
    /// </summary>
    void Awake()
    {
        Instance = this;
        SavedLevelDataJson = PlayerPrefs.GetString("LevelSaveData", string.Empty);
        ParseAllLevels("levels-en");
        UpdateSelectedMission();
        
       
    }

    /// <summary>
    /// Moves to the first unfinished city, then that city's first unfinished group, then that
    /// group's first unfinished mission.
    /// </summary>
    public void UpdateSelectedMission()
    {
        ActiveCity = GetFirstIncompleteCity();
        ActiveMissionGroup = GetFirstIncompleteMissionGroup(ActiveCity);
        ActiveMission = GetFirstIncompleteMission(ActiveMissionGroup);
    }
    
    /// <summary>
    /// Uses Mission.Id as a list index. With four missions, Id 2 moves to index 3, while Id 3 stays
    /// put because 4 &gt; 4 fails.
    /// </summary>
    public void NextMission()
    {
        if (ActiveMissionGroup.Missions.Count > ActiveMission.Id + 1)
        {
            ActiveMission = ActiveMissionGroup.Missions[ActiveMission.Id + 1];
        }
    }

    /// <summary>
    /// Like NextMission, treats City.Id as its index in Cities and stays put on the last city.
    /// </summary>
    public void NextCity()
    {
        if (Cities.Count > ActiveCity.Id + 1)
        {
            ActiveCity = Cities[ActiveCity.Id + 1];
            ActiveMissionGroup = GetFirstIncompleteMissionGroup(ActiveCity);
            ActiveMission = GetFirstIncompleteMission(ActiveMissionGroup);
        }
    }

    /// <summary>
    /// Picking the group that is already active is ignored, so no events fire; an id missing from
    /// the active city is ignored too.
    /// </summary>
    public void ChangeMissionGroup(int id)
    {
        if (ActiveMissionGroup != null && ActiveMissionGroup.Id == id)
            return;

        MissionGroup missionGroup = GetMissionGroupWithId(id);
        if (missionGroup != null)
        {
            ActiveMissionGroup = missionGroup;
            ActiveMission = GetFirstIncompleteMission(ActiveMissionGroup);
        }
    }

    /// <summary>
    /// Stops at Id 0 and otherwise steps to the mission at index Id - 1.
    /// </summary>
    public void PreviousMission()
    {
        if (ActiveMission.Id > 0)
        {
            ActiveMission = ActiveMissionGroup.Missions[ActiveMission.Id - 1];
        }
    }

    /// <summary>
    /// On a move, the group and mission are reset to the first unfinished ones in the new city.
    /// </summary>
    public void PreviousCity()
    {
        if (ActiveCity.Id > 0)
        {
            ActiveCity = Cities[ActiveCity.Id - 1];
            ActiveMissionGroup = GetFirstIncompleteMissionGroup(ActiveCity);
            ActiveMission = GetFirstIncompleteMission(ActiveMissionGroup);
        }
    }


    private void OnCityChanged()
    {
        if (CityChanged != null)
            CityChanged(ActiveCity);
    }

    private void OnMissionGroupChanged()
    {
        if (MissionGroupChanged != null)
            MissionGroupChanged(ActiveMissionGroup);
    }

    private void OnMissionChanged()
    {
        if (MissionChanged != null)
            MissionChanged(ActiveMission);
    }

    /// <summary>
    /// A city counts as unfinished if any of its groups has Completed false. When all are done the
    /// last city is returned; with no cities it returns null.
    /// </summary>
    private City GetFirstIncompleteCity()
    {

        if (Cities.Count > 0)
        {
            for (int a = 0; a < Cities.Count; a++)
            {
                for (int b = 0; b < Cities[a].MissionGroups.Count; b++)
                {
                    if (!Cities[a].MissionGroups[b].Completed)
                    {
                        return Cities[a];
                    }
                }
            }

            //if there is no incomplete city return the last one...
            return Cities[Cities.Count - 1];
        }

        return null;
    }


    /// <summary>
    /// Given missions [done, done, open] it returns index 2; if all are done it returns the last
    /// one, and with none it returns null.
    /// </summary>
    private Mission GetFirstIncompleteMission(MissionGroup missionGroup)
    {
        if (missionGroup.Missions.Count > 0)
        {
            for (int a = 0; a < missionGroup.Missions.Count; a++)
            {
                if (!missionGroup.Missions[a].Completed)
                {
                    return missionGroup.Missions[a];
                }
                //if there is no incomplete mission return the last one...
                if (a == missionGroup.Missions.Count - 1)
                {
                    return missionGroup.Missions[missionGroup.Missions.Count-1];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Unlike the city check, a group counts as unfinished when its last mission is not completed.
    /// If every group is done, the last group is returned.
    /// </summary>
    private MissionGroup GetFirstIncompleteMissionGroup(City city)
    {
        if (city.MissionGroups.Count > 0)
        {
            for (int a = 0; a < city.MissionGroups.Count; a++)
            {
                if (!city.MissionGroups[a].Missions[city.MissionGroups[a].Missions.Count - 1].Completed)
                {
                    return city.MissionGroups[a];
                }
                if (a == city.MissionGroups.Count - 1)
                {
                    return city.MissionGroups[city.MissionGroups.Count - 1];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Searches only the active city's groups.
    /// </summary>
    private MissionGroup GetMissionGroupWithId(int id)
    {
        if (ActiveCity.MissionGroups.Count > 0)
        {
            for (int a = 0; a < ActiveCity.MissionGroups.Count; a++)
            {
                if (ActiveCity.MissionGroups[a].Id == id)
                    return ActiveCity.MissionGroups[a];
            }
        }

        return null;
    }

    public City GetCityWithName(string name)
    {
        for (int a = 0; a < Cities.Count; a++)
        {
            if (Cities[a].Name == name)
                return Cities[a];
        }
        return null;
    }

    public City GetCityWithId(int id)
    {
        for (int a = 0; a < Cities.Count; a++)
        {
            if (Cities[a].Id == id)
                return Cities[a];
        }

        return null;
    }

    public void ParseAllLevels(string source)
    {
        // Records current progress before the list is replaced, so a reload keeps completion
        // flags.
        if (ActiveCity != null)
            SaveGame();
        Cities = new List<City>();

        TextAsset json_File = Resources.Load<TextAsset>(source);

        JSONNode json_Node = JSONNode.Parse(json_File.text);

        JSONArray cities = json_Node["Cities"].AsArray;

        for (int a = 0; a < cities.Count; a++)
        {
            // JsonUtility fills the plain fields, and the nested lists are then rebuilt from the
            // SimpleJSON nodes.
            City newCity = JsonUtility.FromJson<City>(cities[a].ToString());
            newCity.MissionGroups = new List<MissionGroup>();

            JSONArray missionGroups = cities[a]["MissionGroups"].AsArray;

            for (int b = 0; b < missionGroups.Count; b++)
            {
                MissionGroup newMissionGroup = JsonUtility.FromJson<MissionGroup>(missionGroups[b].ToString());
                newCity.MissionGroups.Add(newMissionGroup);
                newMissionGroup.Missions = new List<Mission>();

                JSONArray missions = missionGroups[b]["Missions"].AsArray;

                for (int c = 0; c < missions.Count; c++)
                {
                    Mission newMission = JsonUtility.FromJson<Mission>(missions[c].ToString());

                    newMissionGroup.Missions.Add(newMission);

                    // Each mission's Rewards object must hold First and Replay entries.
                    newMission.FirstReward= JsonUtility.FromJson<RewardVO>(missions[c]["Rewards"]["First"].ToString());

                    newMission.ReplayReward= JsonUtility.FromJson<RewardVO>(missions[c]["Rewards"]["Replay"].ToString());
                }
            }
            this.Cities.Add(newCity);

        }

        // Saved flags are applied by position (city a, group b, mission c), not by id, so the
        // saved tree must line up with the parsed one.
        if (SavedLevelDataJson != string.Empty)
        {
            JSONNode savedJsonNode = JSONNode.Parse(SavedLevelDataJson);
            JSONArray savedCities = savedJsonNode["Cities"].AsArray;
            for (int a = 0; a < savedCities.Count; a++)
            {
                JSONArray missionGroups = savedCities[a]["MissionGroups"].AsArray;

                for (int b = 0; b < missionGroups.Count; b++)
                {
                    JSONArray missions = missionGroups[b]["Missions"].AsArray;

                    for (int c = 0; c < missions.Count; c++)
                    {
                        Cities[a].MissionGroups[b].Missions[c].Completed = missions[c].AsBool;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Swaps the active objects for the matching ones in the newly parsed Cities, found by city id,
    /// group id and mission index. The mission events fire again even when the ids are unchanged.
    /// </summary>
    public void UpdateActiveDatas()
    {
        if (ActiveCity == null)
            return;

        ActiveCity = GetCityWithId(ActiveCity.Id);
        ActiveMissionGroup = GetMissionGroupWithId(ActiveMissionGroup.Id);
        ActiveMission = ActiveMissionGroup.Missions[ActiveMission.Id];
    }

    /// <summary>
    /// Writes only completion flags, shaped as
    /// {"Cities":[{"MissionGroups":[{"Missions":[true,false]}]}]}, in the same order ParseAllLevels
    /// reads them back.
    /// </summary>
    public void SaveGame()
    {
        JSONClass rootObj = new JSONClass();

        JSONArray citiesArr = new JSONArray();

        rootObj.Add("Cities", citiesArr);

        for (int a = 0; a < Cities.Count; a++)
        {
            JSONClass cityObj = new JSONClass();
            citiesArr.Add(cityObj);

            JSONArray missionGroupsObj = new JSONArray();
            cityObj.Add("MissionGroups", missionGroupsObj);

            for (int b = 0; b < Cities[a].MissionGroups.Count; b++)
            {
                JSONClass missionGroupObj = new JSONClass();
                missionGroupsObj.Add(missionGroupObj);

                JSONArray missionsObj = new JSONArray();
                missionGroupObj.Add("Missions", missionsObj);

                for (int c = 0; c < Cities[a].MissionGroups[b].Missions.Count; c++)
                {
                    missionsObj.Add(new JSONData(Cities[a].MissionGroups[b].Missions[c].Completed));
                }
            }

        }
        SavedLevelDataJson = rootObj.ToString();
        PlayerPrefs.SetString("LevelSaveData", SavedLevelDataJson);
    }

    /// <summary>
    /// Saves once more when the object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        SaveGame();
    }

    public delegate void CityDelegate(City city);
    public delegate void MissionDelegate(Mission mission);
    public delegate void MissionGroupDelegate(MissionGroup missionGroup);
 

   

}
