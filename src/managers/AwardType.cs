namespace managers
{
    /// <summary>
    /// What a rewarded ad pays for.
    /// </summary>
    public enum AwardType
    {
        OFFLINE,
        SPEED,
        UPSHIP,
        ONSALE
    }
}
