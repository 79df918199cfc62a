/// <summary>
/// Holds the six product id strings that IAPManager registers as consumables and matches on
/// purchase.
/// </summary>
public class Gems
{
    public static string BLUE_GEM = "bluegem";
    public static string RED_GEM = "redgem";
    public static string GREEN_GEM = "greengem";
    public static string PINK_GEM = "pinkgem";
    public static string YELLOW_GEM = "yellowgem";
    public static string PURPLE_GEM = "purplegem";
}
