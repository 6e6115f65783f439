namespace OceanSync.Services.CloudClient
{
    /// <summary>
    /// Error codes the cloud returns in EntityPushResponse.ErrorCode.
    /// </summary>
    public static class CloudEntityPushErrorCodes
    {
        public const int NoError = 0;
    }
}
