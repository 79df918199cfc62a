/*
 * Serializable mission group, complete when its last mission is; empty Missions throws.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MissionGroup
{
    public int Id;
    public List<Mission> Missions;

    public bool Completed
    {
        get { return Missions[Missions.Count - 1].Completed; }
    }
}
