/*
 * Checks how LevelsManager picks the active city, group and mission from saved progress and moves
 * between them with change events. It also checks that progress is saved at quit and that a
 * language switch reloads names but keeps progress. The constructor clears PlayerPrefs per test.
 * The assembly attribute below turns off parallel runs, since PlayerPrefs, StoreStandIn.Paid and
 * SettingsManager.IS_BLOOD_ACTIVE are static.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelsTests
{
    public LevelsTests()
    {
        PlayerPrefs.DeleteAll();
    }

    [Fact]
    public void SelectionStartsAtFirstIncompleteMission()
    {
        // Saved missions are bare completion flags. In the first city's first group, missions 0
        // and 1 are done and 2 is not, so mission 2 should be active.
        PlayerPrefs.SetString("LevelSaveData", "{\"Cities\":[{\"MissionGroups\":[{\"Missions\":[true,true,false]}]}]}");
        LevelsManager levels = Scene.Load().GetComponent<LevelsManager>();

        // Names and rewards come from the level data loaded for the default language.
        Assert.Equal(new[] { "Harbor", "Old Town" }, levels.Cities.ConvertAll(c => c.Name));
        Assert.Equal(0, levels.ActiveCity.Id);
        Assert.Equal(0, levels.ActiveMissionGroup.Id);
        Assert.Equal(2, levels.ActiveMission.Id);
        Assert.Equal(20, levels.ActiveMission.FirstReward.Diamond);
        Assert.Equal(2, levels.ActiveMission.ReplayReward.Diamond);
    }

    [Fact]
    public void AllCompletedSelectsTheLastMission()
    {
        LevelsManager levels = Scene.Load().GetComponent<LevelsManager>();
        levels.Cities.ForEach(c => c.MissionGroups.ForEach(g => g.Missions.ForEach(m => m.Completed = true)));

        // With no incomplete mission left, the last one is expected: city 1, group 1, mission 2.
        levels.UpdateSelectedMission();

        Assert.Equal(1, levels.ActiveCity.Id);
        Assert.Equal(1, levels.ActiveMissionGroup.Id);
        Assert.Equal(2, levels.ActiveMission.Id);
    }

    [Fact]
    public void MovesThroughMissionsAndCities()
    {
        LevelsManager levels = Scene.Load().GetComponent<LevelsManager>();
        List<object> changes = new List<object>();
        // One list gathers all three events, which pass the newly active city, group or mission.
        levels.CityChanged += changes.Add;
        levels.MissionGroupChanged += changes.Add;
        levels.MissionChanged += changes.Add;

        levels.NextMission();
        Assert.Same(levels.ActiveMissionGroup.Missions[1], levels.ActiveMission);
        levels.PreviousMission();
        Assert.Equal(0, levels.ActiveMission.Id);
        levels.ChangeMissionGroup(1);
        Assert.Equal(1, levels.ActiveMissionGroup.Id);
        levels.NextCity();
        Assert.Same(levels.GetCityWithName("Old Town"), levels.ActiveCity);
        levels.PreviousCity();
        Assert.Same(levels.GetCityWithId(0), levels.ActiveCity);
        // Ten events are expected over the five moves, the last being the mission PreviousCity
        // made active.
        Assert.Equal(10, changes.Count);
        Assert.Same(levels.ActiveMission, changes[9]);
    }

    [Fact]
    public void MovesPastTheEndsChangeNothing()
    {
        LevelsManager levels = Scene.Load().GetComponent<LevelsManager>();
        // After NextCity the test expects the first mission of the last city, so each later move
        // goes past an end and raises nothing.
        levels.NextCity();
        Mission mission = levels.ActiveMission;
        int changes = 0;
        levels.CityChanged += c => changes++;
        levels.MissionGroupChanged += g => changes++;
        levels.MissionChanged += m => changes++;

        levels.PreviousMission();
        levels.NextCity();
        levels.ChangeMissionGroup(7);

        Assert.Equal(0, changes);
        Assert.Same(mission, levels.ActiveMission);
        Assert.Null(levels.GetCityWithName("Atlantis"));
        Assert.Null(levels.GetCityWithId(5));
    }

    [Fact]
    public void ProgressIsSavedAtQuitAndRestored()
    {
        GameObject scene = Scene.Load();
        scene.GetComponent<LevelsManager>().Cities[0].MissionGroups[0].Missions.ForEach(m => m.Completed = true);
        // Quit sends OnDestroy, where progress is expected to be saved for the next Load.
        Scene.Quit(scene);

        LevelsManager levels = Scene.Load().GetComponent<LevelsManager>();

        Assert.True(levels.Cities[0].MissionGroups[0].Completed);
        Assert.False(levels.Cities[0].MissionGroups[1].Missions[0].Completed);
        // With group 0 finished, the first incomplete mission is mission 0 of group 1.
        Assert.Equal(1, levels.ActiveMissionGroup.Id);
        Assert.Equal(0, levels.ActiveMission.Id);
    }

    [Fact]
    public void SavedLanguageIsActiveAndChangeReloadsLevels()
    {
        PlayerPrefs.SetInt("Language", 1);
        GameObject scene = Scene.Load();
        LanguageManager languages = scene.GetComponent<LanguageManager>();
        LevelsManager levels = scene.GetComponent<LevelsManager>();
        Assert.Equal("Puerto", levels.ActiveCity.Name);
        Assert.Equal("Jugar", languages.ActiveLanguage.Words["Play"]);
        levels.NextCity();
        // Picks city 1, mission 1 and marks a mission done, so the switch can be seen to keep
        // both.
        levels.NextMission();
        levels.Cities[0].MissionGroups[0].Missions[0].Completed = true;
        int raised = 0;
        languages.LanguageChanged += () => raised++;

        languages.ChangeLanguage(0);

        Assert.Equal("English", languages.ActiveLanguage.Name);
        Assert.Equal(0, languages.GetIndexOfLanguage());
        Assert.Equal(0, PlayerPrefs.GetInt("Language", -1));
        Assert.Equal(1, raised);
        Assert.Equal("Old Town", levels.ActiveCity.Name);
        Assert.Same(levels.Cities[1].MissionGroups[0].Missions[1], levels.ActiveMission);
        Assert.True(levels.Cities[0].MissionGroups[0].Missions[0].Completed);
    }

    [Fact]
    public void UnknownLanguageChangesNothing()
    {
        LanguageManager languages = Scene.Load().GetComponent<LanguageManager>();
        LevelsManager levels = LevelsManager.Instance;
        City city = levels.ActiveCity;

        languages.ChangeLanguage(9);

        Assert.Equal(0, languages.ActiveLanguage.Id);
        // -1 is the fallback passed in, so it shows the Language key was never written.
        Assert.Equal(-1, PlayerPrefs.GetInt("Language", -1));
        // The same City object shows the levels were not reloaded.
        Assert.Same(city, levels.ActiveCity);
    }
}
