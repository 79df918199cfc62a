/*
 * Runs the managers through the host Scene and checks gem purchases, saved diamonds, settings and
 * volumes, the start screen and the collider mesh. xUnit makes a new instance per test, so the
 * constructor clears the static PlayerPrefs and Paid. Each Load builds new objects, so any value
 * that survives one has come back through PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class GameTests
{
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        StoreStandIn.Paid = false;
    }

    [Fact]
    public void GemStoreAddsDiamondsOnlyWhenPaid()
    {
        GameObject scene = Scene.Load();
        IAPManager store = scene.GetComponent<IAPManager>();
        DiamondManager diamonds = scene.GetComponent<DiamondManager>();
        Assert.Equal(Gems.PINK_GEM, store.GetProductWithId(Gems.PINK_GEM).definition.id);

        // With Paid false the store declines the purchase, so the count stays at zero.
        store.OnPurchaseClicked(Gems.PURPLE_GEM);
        Assert.Equal(0, diamonds.Diamond);

        StoreStandIn.Paid = true;
        string[] gems = { Gems.BLUE_GEM, Gems.RED_GEM, Gems.GREEN_GEM, Gems.PINK_GEM, Gems.YELLOW_GEM, Gems.PURPLE_GEM };
        // Each gem's pack size, checked as a difference: after blue gives 100, red must raise 100
        // to 400.
        int[] packs = { 100, 300, 600, 900, 1200, 2000 };
        for (int a = 0; a < gems.Length; a++)
        {
            int before = diamonds.Diamond;
            store.OnPurchaseClicked(gems[a]);
            Assert.Equal(before + packs[a], diamonds.Diamond);
        }
    }

    [Fact]
    public void PurchaseBeforeStoreIsReadyDoesNothing()
    {
        GameObject scene = Scene.Build();
        // Only Awake is sent, not Start; a purchase now is expected to add nothing even with Paid
        // set.
        Scene.Send(scene, "Awake");
        StoreStandIn.Paid = true;

        scene.GetComponent<IAPManager>().OnPurchaseClicked(Gems.BLUE_GEM);

        Assert.Equal(0, scene.GetComponent<DiamondManager>().Diamond);
    }

    [Fact]
    public void DiamondsComeBackOnNextLoad()
    {
        Scene.Load().GetComponent<DiamondManager>().Diamond = 250;

        Assert.Equal(250, Scene.Load().GetComponent<DiamondManager>().Diamond);
    }

    [Fact]
    public void BloodSettingIsSavedAndReadAtAwake()
    {
        // The field is set opposite to each expected result first, so only Awake's read can pass
        // the assertion.
        SettingsManager.IS_BLOOD_ACTIVE = false;
        Scene.Load();
        Assert.True(SettingsManager.IS_BLOOD_ACTIVE);

        SettingsManager.SetBloodStatus(false);
        SettingsManager.IS_BLOOD_ACTIVE = true;
        Scene.Load();

        Assert.False(SettingsManager.IS_BLOOD_ACTIVE);
    }

    [Fact]
    public void VolumesAreSetOnSourcesAndRestored()
    {
        SoundManager sound = Scene.Load().GetComponent<SoundManager>();
        Assert.Equal(1f, sound.MusicVolume);
        sound.MusicVolume = 0.25f;
        sound.OtherVolume = 0.5f;
        Assert.Equal(0.5f, sound.Shoot.volume);

        sound = Scene.Load().GetComponent<SoundManager>();

        // New AudioSources start at volume 1, so these must be restored values: music on Theme,
        // the other volume on City and Shoot.
        Assert.Equal(0.25f, sound.Theme.volume);
        Assert.Equal(0.5f, sound.City.volume);
        Assert.Equal(0.5f, sound.Shoot.volume);
    }

    [Fact]
    public void GameStartsOnSplashAtSixtyFrames()
    {
        // targetFrameRate is static and outlives tests, so it is reset before Load.
        Application.targetFrameRate = 0;

        GameObject scene = Scene.Load();

        Assert.Equal(Enums.Screen.Splash, scene.GetComponent<ScreenManager>().ActiveScreen);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.True(scene.keptOnLoad);
    }

    [Fact]
    public void ColliderGetsANewBakedMesh()
    {
        GameObject body = new GameObject("Body");
        body.AddComponent<SkinnedMeshRenderer>();
        MeshCollider collider = body.AddComponent<MeshCollider>();
        MeshColliderUpdate update = body.AddComponent<MeshColliderUpdate>();
        // Only the body's components get Awake. BakeMesh writes nothing, so the check is on Mesh
        // identity.
        Scene.Send(body, "Awake");

        update.UpdateCollider();
        Mesh first = collider.sharedMesh;
        update.UpdateCollider();

        Assert.NotNull(first);
        Assert.NotSame(first, collider.sharedMesh);
    }
}
