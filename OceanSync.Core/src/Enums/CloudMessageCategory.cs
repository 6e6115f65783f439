namespace OceanSync.Core.Enums 
{
    /// <summary>
    /// Values are explicit from 0 to 8, so an unassigned field reads as NotSet.
    /// </summary>
    public enum CloudMessageCategory
    {
        NotSet = 0,
        MyBoxMessage = 1,
        MyBoxTrustUserMessage = 2,
        CloudMessage = 3,
        Misc = 4,
        Notification = 5,
        Alarm = 6,
        Info = 7,
        System = 8
    }
}
