/*
 * Serializable stats for one upgrade: its slot, its level and the stat values it gives.
 */
using System;

[Serializable]
public class WeaponUpgrade
{
    public Enums.Upgrade Type;
    public int Level;
    public int ClipSize;
    public int Damage;
    public int MaxZoom;
    public int Range;
    public float ReloadTime;
    public int Stability;
}
