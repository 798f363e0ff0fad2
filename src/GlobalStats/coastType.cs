namespace GlobalStats
{
    /// <summary>
    /// Price tier of an object or an upgrade level, from cheapest to dearest.
    /// </summary>
    public enum coastType
    {
        low,
        medium,
        hard,
        veryHard
    }
}
