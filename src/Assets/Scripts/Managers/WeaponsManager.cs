/*
 * Builds the weapon catalogue from the "weapons" resource and merges in the player's saved
 * ownership and upgrade levels, keyed by weapon name. Upgrade definitions are grouped by type and
 * then level. The saved state is JSON in PlayerPrefs "UserUpgrades" that CreateWeaponDataJson
 * writes and ParseAllWeapons reads through UpgradeLevelParseHelper. It is rewritten after parsing
 * and after every purchase, and the selected weapon's name is kept under "SelectedWeaponName".
 * Awake has to parse before selecting, since SelectWeapon looks the name up in AllWeapons.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;
using System;


/// <summary>
/// Serializable so JsonUtility can fill it. Its field names match the keys CreateWeaponDataJson
/// writes, which are the Enums.Upgrade names plus Name and Purchased.
/// </summary>
[Serializable]
public class UpgradeLevelParseHelper
{
    public int Ammo;
    public int Muzzle;
    public int Body;
    public int Grip;
    public int Scope;
    public int Clip;
    public string Name;

    public bool Purchased;
}


public class WeaponsManager : MonoBehaviour
{
    public static WeaponsManager Instance;
    public List<Weapon> AllWeapons = new List<Weapon>();
    /// <summary>
    /// Saved JSON read once in Awake and only parsed by ParseAllWeapons.
    /// </summary>
    private string SavedUserUpgrades;
    private string SelectedWeaponName;
    public Weapon SelectedWeapon;

    void Awake()
    {
        Instance = this;

        // The default is built while AllWeapons is still empty, so with no save it is an empty
        // Weapons array.
        SavedUserUpgrades = PlayerPrefs.GetString("UserUpgrades", CreateWeaponDataJson());

        // If no weapon carries the name, SelectWeapon leaves SelectedWeapon as it was.
        SelectedWeaponName = PlayerPrefs.GetString("SelectedWeaponName", "Dragunov SVD");
        ParseAllWeapons();
        SelectWeapon(SelectedWeaponName);
    }

    /// <summary>
    /// The level is stored on SelectedWeapon under the upgrade's type, whatever weapon the upgrade
    /// was defined for.
    /// </summary>
    public void UpgradePurchased(WeaponUpgrade upgrade)
    {
        SelectedWeapon.UpgradeLevels[upgrade.Type] = upgrade.Level;
        PlayerPrefs.SetString("UserUpgrades", CreateWeaponDataJson());
    }

    /// <summary>
    /// Buying a weapon also selects it; an unknown name changes nothing.
    /// </summary>
    public void WeaponPurchased(string name)
    {
        Weapon weapon = GetWeaponWithName(name);
        if (weapon == null)
            return;

        weapon.Purchased = true;
        PlayerPrefs.SetString("UserUpgrades", CreateWeaponDataJson());

        SelectedWeapon = weapon;
        PlayerPrefs.SetString("SelectedWeaponName", name);

    }

    /// <summary>
    /// Unknown names are ignored and not persisted.
    /// </summary>
    public void SelectWeapon(string name)
    {
        Weapon weapon = GetWeaponWithName(name);
        if (weapon == null)
            return;

        SelectedWeapon = weapon;

        PlayerPrefs.SetString("SelectedWeaponName", name);
    }

    void ParseAllWeapons()
    {
        JSONNode savedJsonNode = JSONNode.Parse(SavedUserUpgrades);
        JSONArray savedWeapons = savedJsonNode["Weapons"].AsArray;

        // Dictionary.Add throws if two saved entries share a name.
        Dictionary<string, UpgradeLevelParseHelper> weaponsOwned = new Dictionary<string, UpgradeLevelParseHelper>();
        for (int a = 0; a < savedWeapons.Count; a++)
        {
            weaponsOwned.Add(savedWeapons[a]["Name"].Value, JsonUtility.FromJson<UpgradeLevelParseHelper>(savedWeapons[a].ToString()));
        }

        TextAsset json_File = Resources.Load<TextAsset>("weapons");
        JSONNode json_Node = JSONNode.Parse(json_File.text);
        JSONArray weapons = json_Node["Weapons"].AsArray;

        for (int a = 0; a < weapons.Count; a++)
        {
            Weapon newWeapon = JsonUtility.FromJson<Weapon>(weapons[a].ToString());

            // Maps each upgrade type to its levels; a repeated level for the same type would throw
            // on Add.
            newWeapon.WeaponUpgrades = new Dictionary<Enums.Upgrade, Dictionary<int, WeaponUpgrade>>();

            JSONArray weaponUpgrades = weapons[a]["Upgrades"].AsArray;
            for (int b = 0; b < weaponUpgrades.Count; b++)
            {
                WeaponUpgrade weaponUpgrade = JsonUtility.FromJson<WeaponUpgrade>(weaponUpgrades[b].ToString());

                if (!newWeapon.WeaponUpgrades.ContainsKey(weaponUpgrade.Type))
                {
                    Dictionary<int, WeaponUpgrade> levels = new Dictionary<int, WeaponUpgrade>();
                    newWeapon.WeaponUpgrades.Add(weaponUpgrade.Type, levels);
                }

                newWeapon.WeaponUpgrades[weaponUpgrade.Type].Add(weaponUpgrade.Level, weaponUpgrade);
            }

            // Only weapons found in the save get levels and Purchased from it. Others keep what
            // JsonUtility produced until CreateWeaponDataJson below fills them.
            if (weaponsOwned.ContainsKey(newWeapon.Name))
            {
                newWeapon.UpgradeLevels = new Dictionary<Enums.Upgrade, int>();
                newWeapon.UpgradeLevels.Add(Enums.Upgrade.Ammo, weaponsOwned[newWeapon.Name].Ammo);
                newWeapon.UpgradeLevels.Add(Enums.Upgrade.Body, weaponsOwned[newWeapon.Name].Body);
                newWeapon.UpgradeLevels.Add(Enums.Upgrade.Clip, weaponsOwned[newWeapon.Name].Clip);
                newWeapon.UpgradeLevels.Add(Enums.Upgrade.Grip, weaponsOwned[newWeapon.Name].Grip);
                newWeapon.UpgradeLevels.Add(Enums.Upgrade.Muzzle, weaponsOwned[newWeapon.Name].Muzzle);
                newWeapon.UpgradeLevels.Add(Enums.Upgrade.Scope, weaponsOwned[newWeapon.Name].Scope);
                newWeapon.Purchased = weaponsOwned[newWeapon.Name].Purchased;
            }

            AllWeapons.Add(newWeapon);
        }
        // Rewrites the save so every catalogue weapon has an entry, including ones added since the
        // last save.
        PlayerPrefs.SetString("UserUpgrades", CreateWeaponDataJson());
    }

    /// <summary>
    /// Emits one object per weapon, for example {"Name":"x","Ammo":0,...,"Purchased":false}. This
    /// can mutate weapons, because missing UpgradeLevels are created first.
    /// </summary>
    public string CreateWeaponDataJson()
    {
        JSONClass rootObj = new JSONClass();

        JSONArray weaponsArr = new JSONArray();

        rootObj.Add("Weapons", weaponsArr);

        for (int a = 0; a < AllWeapons.Count; a++)
        {
            JSONClass weaponObj = new JSONClass();
            weaponObj.Add("Name", new JSONData(AllWeapons[a].Name));
            // Weapons with no levels yet start with all six upgrade types at 0.
            if (AllWeapons[a].UpgradeLevels == null)
            {
                AllWeapons[a].UpgradeLevels = new Dictionary<Enums.Upgrade, int>();
                AllWeapons[a].UpgradeLevels.Add(Enums.Upgrade.Ammo, 0);
                AllWeapons[a].UpgradeLevels.Add(Enums.Upgrade.Body, 0);
                AllWeapons[a].UpgradeLevels.Add(Enums.Upgrade.Clip, 0);
                AllWeapons[a].UpgradeLevels.Add(Enums.Upgrade.Grip, 0);
                AllWeapons[a].UpgradeLevels.Add(Enums.Upgrade.Muzzle, 0);
                AllWeapons[a].UpgradeLevels.Add(Enums.Upgrade.Scope, 0);
            }
            // Enum ToString gives the member name, so these keys match UpgradeLevelParseHelper's
            // fields.
            weaponObj.Add(Enums.Upgrade.Ammo.ToString(), new JSONData(AllWeapons[a].UpgradeLevels[Enums.Upgrade.Ammo]));
            weaponObj.Add(Enums.Upgrade.Body.ToString(), new JSONData(AllWeapons[a].UpgradeLevels[Enums.Upgrade.Body]));
            weaponObj.Add(Enums.Upgrade.Clip.ToString(), new JSONData(AllWeapons[a].UpgradeLevels[Enums.Upgrade.Clip]));
            weaponObj.Add(Enums.Upgrade.Grip.ToString(), new JSONData(AllWeapons[a].UpgradeLevels[Enums.Upgrade.Grip]));
            weaponObj.Add(Enums.Upgrade.Muzzle.ToString(), new JSONData(AllWeapons[a].UpgradeLevels[Enums.Upgrade.Muzzle]));
            weaponObj.Add(Enums.Upgrade.Scope.ToString(), new JSONData(AllWeapons[a].UpgradeLevels[Enums.Upgrade.Scope]));
            weaponObj.Add("Purchased", new JSONData(AllWeapons[a].Purchased));
            weaponsArr.Add(weaponObj);
        }

        Debug.Log(rootObj.ToString());

        return rootObj.ToString();
    }

    /// <summary>
    /// Exact, case-sensitive match; returns the first hit or null.
    /// </summary>
    public Weapon GetWeaponWithName(string name)
    {
        for (int a = 0; a < AllWeapons.Count; a++)
        {
            if (AllWeapons[a].Name == name)
            {
                return AllWeapons[a];
            }
        }

        return null;
    }



    /// <summary>
    /// Builds a sample weapon, serializes it with JsonUtility, logs the JSON, parses it back and
    /// logs its clip size.
    /// </summary>
    private void CreateWeaponJson()
    {
        Weapon weapon1 = new Weapon();
        weapon1.Name = "SVD";
        weapon1.Price = 1000;
        weapon1.PriceType = Enums.CoinType.Diamond;
        weapon1.BaseClipSize = 5;
        weapon1.BaseDamage = 100;
        weapon1.BaseMaxZoom = 4;
        weapon1.BaseRange = 1000;
        weapon1.BaseReloadTime = 3.5F;
        weapon1.BaseStability = 30;

        string weaponJson = JsonUtility.ToJson(weapon1);
        Debug.Log(weaponJson);

        Weapon weapon2 = JsonUtility.FromJson<Weapon>(weaponJson);
        Debug.Log(weapon2.BaseClipSize);
    }

    /// <summary>
    /// Does the same JsonUtility round trip for a sample Ammo upgrade at level 1.
    /// </summary>
    private void GetWeaponUpgradeJson()
    {
        WeaponUpgrade upgrade1 = new WeaponUpgrade();
        upgrade1.ClipSize = 1;
        upgrade1.Damage = 10;
        upgrade1.MaxZoom = 2;
        upgrade1.Range = 100;
        upgrade1.ReloadTime = 0.3F;
        upgrade1.Stability = 10;
        upgrade1.Type = Enums.Upgrade.Ammo;
        upgrade1.Level = 1;


        string upgradeJson = JsonUtility.ToJson(upgrade1);
        Debug.Log(upgradeJson);

        WeaponUpgrade upgrade2 = JsonUtility.FromJson<WeaponUpgrade>(upgradeJson);
        Debug.Log(upgrade2.ClipSize);
    }




}
