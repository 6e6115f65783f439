namespace OceanSync.Services.CloudClient
{
    /// <summary>
    /// Error codes the cloud returns in EntityPushResponse.ErrorCode.
    /// </summary>
    public static class CloudEntityPushErrorCodes
    {
        public const int UnknownError = -1;
        public const int NoError = 0;
        public const int Unauthorized = 1;
        public const int ConcurrencyError = 2;
    }
}
