namespace OceanSync.Core.Enums
{
    /// <summary>
    /// Values are numbered implicitly from 0, so default(Capability) is Authorized rather than
    /// None.
    /// </summary>
    public enum Capability
    {
        Authorized,
        Cloud,
        Internet,
        None,
    }
}
