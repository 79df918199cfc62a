/*
 * Serializable city record: an id, a name and its mission groups.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class City
{
    public int Id;
    public string Name;
    public List<MissionGroup> MissionGroups;
}
