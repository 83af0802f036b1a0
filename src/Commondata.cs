/// <summary>
/// Counters shared by every scene for the interstitial ads shown on scene changes.
/// </summary>
public static class Commondata {
    /// <summary>
    /// Scene changes since the last ad was shown.
    /// </summary>
    public static int interstitial_count = 0;
    /// <summary>
    /// An ad is tried once interstitial_count reaches three times this; each ad shown raises it by one.
    /// </summary>
    public static int interstitial_max_count = 2;
}
