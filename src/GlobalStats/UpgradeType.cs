namespace GlobalStats
{
    /// <summary>
    /// The four upgradable parts of a press.
    /// </summary>
    public enum UpgradeType
    {
        Mechanics,
        Platform,
        Press,
        Manometr
    }
}
