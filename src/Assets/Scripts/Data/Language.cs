/*
 * Serializable language entry: id, name, a level JSON name and its word table.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Language
{
    public int Id;
    public string Name;
    public string LevelJsonName;
    public Dictionary<string, string> Words;
}
