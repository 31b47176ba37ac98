namespace managers
{
    /// <summary>
    /// Ad ids sent with the analytics form.
    /// </summary>
    public enum TDPointType
    {
        BANNER_CLICK = 1,
        BOX_AD_SUCCESS = 2,
        SPD_AD_SUCCESS = 3,
        UPSHIP_AD_SUCCESS = 4,
        WATCH_BOX_AD_SUCCESS = 5,
        WATCH_SPD_AD_SUCCESS = 6,
        WATCH_UPSHIP_AD_SUCCESS = 7
    }
}
