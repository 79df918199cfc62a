/*
 * Checks WeaponsManager's state for a new player and its selecting, buying and upgrading of
 * weapons. Each change must reach PlayerPrefs under SelectedWeaponName and UserUpgrades and come
 * back on the next Load. The constructor clears PlayerPrefs, so every test starts as a new player.
 */
using UnityEngine;
using Xunit;

public class WeaponsTests
{
    public WeaponsTests()
    {
        PlayerPrefs.DeleteAll();
    }

    [Fact]
    public void NewPlayerHasTheDefaultWeapon()
    {
        WeaponsManager weapons = Scene.Load().GetComponent<WeaponsManager>();

        Assert.Equal("Dragunov SVD", weapons.SelectedWeapon.Name);
        Assert.True(weapons.SelectedWeapon.Purchased);
        Assert.False(weapons.GetWeaponWithName("Barrett M82").Purchased);
        // Upgrade tables are indexed by slot, then level: Ammo level 2 gives damage 25, Clip level
        // 1 a reload time of 0.3.
        Assert.Equal(25, weapons.SelectedWeapon.WeaponUpgrades[Enums.Upgrade.Ammo][2].Damage);
        Assert.Equal(0.3f, weapons.SelectedWeapon.WeaponUpgrades[Enums.Upgrade.Clip][1].ReloadTime);
        Assert.All(weapons.AllWeapons, w => Assert.All(w.UpgradeLevels.Values, level => Assert.Equal(0, level)));
        // Load is expected to save the weapon data at once, in the exact form CreateWeaponDataJson
        // builds.
        Assert.Equal(weapons.CreateWeaponDataJson(), PlayerPrefs.GetString("UserUpgrades", null));
    }

    [Fact]
    public void SelectingAndBuyingSaves()
    {
        WeaponsManager weapons = Scene.Load().GetComponent<WeaponsManager>();

        weapons.SelectWeapon("Barrett M82");
        // Selecting saves the name even for a weapon not yet purchased.
        Assert.Equal("Barrett M82", PlayerPrefs.GetString("SelectedWeaponName", null));
        weapons.SelectWeapon("Dragunov SVD");
        weapons.WeaponPurchased("Barrett M82");

        Assert.True(weapons.SelectedWeapon.Purchased);
        Assert.Same(weapons.GetWeaponWithName("Barrett M82"), weapons.SelectedWeapon);
        Assert.Equal("Barrett M82", PlayerPrefs.GetString("SelectedWeaponName", null));
        // The fragment matches only where Purchased true closes the last entry of a saved array.
        Assert.Contains("\"Purchased\":true}]", PlayerPrefs.GetString("UserUpgrades", null));
    }

    [Fact]
    public void UnknownWeaponChangesNothing()
    {
        WeaponsManager weapons = Scene.Load().GetComponent<WeaponsManager>();
        string saved = PlayerPrefs.GetString("UserUpgrades", null);

        weapons.SelectWeapon("Musket");
        weapons.WeaponPurchased("Musket");

        Assert.Null(weapons.GetWeaponWithName("Musket"));
        Assert.Equal("Dragunov SVD", weapons.SelectedWeapon.Name);
        Assert.Equal("Dragunov SVD", PlayerPrefs.GetString("SelectedWeaponName", null));
        // An unknown name must leave the saved data exactly as it was.
        Assert.Equal(saved, PlayerPrefs.GetString("UserUpgrades", null));
    }

    [Fact]
    public void UpgradeSetsTheLevelAndSaves()
    {
        WeaponsManager weapons = Scene.Load().GetComponent<WeaponsManager>();

        weapons.UpgradePurchased(weapons.SelectedWeapon.WeaponUpgrades[Enums.Upgrade.Scope][2]);

        Assert.Equal(2, weapons.SelectedWeapon.UpgradeLevels[Enums.Upgrade.Scope]);
        // Enum dictionary keys are written by name, so the slot shows as the key Scope.
        Assert.Contains("\"Scope\":2", PlayerPrefs.GetString("UserUpgrades", null));
    }

    [Fact]
    public void SavedStateComesBackOnNextLoad()
    {
        WeaponsManager weapons = Scene.Load().GetComponent<WeaponsManager>();
        weapons.WeaponPurchased("Barrett M82");
        // WeaponPurchased also selected the Barrett, so this Grip upgrade lands on it.
        weapons.UpgradePurchased(weapons.SelectedWeapon.WeaponUpgrades[Enums.Upgrade.Grip][1]);

        weapons = Scene.Load().GetComponent<WeaponsManager>();

        Assert.Equal("Barrett M82", weapons.SelectedWeapon.Name);
        Assert.True(weapons.SelectedWeapon.Purchased);
        Assert.Equal(1, weapons.SelectedWeapon.UpgradeLevels[Enums.Upgrade.Grip]);
        Assert.Equal(0, weapons.SelectedWeapon.UpgradeLevels[Enums.Upgrade.Ammo]);
    }
}
