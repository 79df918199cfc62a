/// <summary>
/// Enumerations for screens, weapon upgrade slots and currency types.
/// </summary>
public class Enums
{
    public enum Screen
    {
        Splash
    }

    public enum Upgrade
    {
        Ammo,
        Muzzle,
        Body,
        Grip,
        Scope,
        Clip
    }

    public enum CoinType
    {
        Diamond
    }
}
