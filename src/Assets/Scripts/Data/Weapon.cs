/*
 * Serializable weapon record with price, base stats and purchase flag. WeaponUpgrades holds stat
 * tables keyed by upgrade slot, then level. UpgradeLevels holds each slot's current level.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Weapon
{
    public string Name;
    public int Price;
    public Enums.CoinType PriceType;
    public int BaseClipSize;
    public int BaseDamage;
    public int BaseMaxZoom;
    public int BaseRange;
    public float BaseReloadTime;
    public int BaseStability;
    public bool Purchased;
    public Dictionary<Enums.Upgrade, Dictionary<int, WeaponUpgrade>> WeaponUpgrades;
    public Dictionary<Enums.Upgrade, int> UpgradeLevels;
}
