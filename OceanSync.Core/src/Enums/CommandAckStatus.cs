namespace OceanSync.Core.Enums
{
    /// <summary>
    /// Acknowledgement outcomes numbered from 0, where OK is 0 and therefore the default value.
    /// </summary>
    public enum CommandAckStatus
    {
        OK = 0,
        FAIL = 1,
        DUPLICATE_CID = 2,
        LOGIN_ALREADY_IN_PROGRESS = 3,
        LOGOUT_ALREADY_IN_PROGRESS = 4,
    }
}
