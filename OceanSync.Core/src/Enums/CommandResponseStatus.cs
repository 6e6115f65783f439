namespace OceanSync.Core.Enums
{
    /// <summary>
    /// Final outcomes of a command; OK is 0, so an unset value reads as OK.
    /// </summary>
    public enum CommandResponseStatus
    {
        OK = 0,
        FAIL = 1,
        NO_INTERNET = 2,
        CANCELLED = 3,
        OCEANSYNC_MISMATCH_OCEANNEXT = 4,
    }
}
