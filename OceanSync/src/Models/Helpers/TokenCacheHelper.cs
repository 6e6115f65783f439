using Microsoft.Identity.Client;
using Newtonsoft.Json.Linq;
using OceanSync.Core.Helper;

namespace OceanSync.Models.Helpers
{
    /// <summary>
    /// Keeps the MSAL user token cache in a file in the program's app data folder between runs.
    /// </summary>
    public static class TokenCacheHelper
    {
        private static readonly object FileLock = new();

        private static string CacheFilePath => Path.Combine(AppDataFolderHelper.GetOceanSyncFolder(), "msalcache.json");

        public static void EnableSerialization(ITokenCache tokenCache)
        {
            tokenCache.SetBeforeAccess(BeforeAccessNotification);
            tokenCache.SetAfterAccess(AfterAccessNotification);
        }

        /// <summary>
        /// The cached access token of the account, read from the cache file with no network call;
        /// null when the file holds none.
        /// </summary>
        public static string GetAccessTokenAsString(string homeAccountId)
        {
            lock (FileLock)
            {
                if (!File.Exists(CacheFilePath))
                    return null;

                var cache = JObject.Parse(File.ReadAllText(CacheFilePath));
                var accessToken = (cache["AccessToken"] as JObject)?.Properties()
                    .Select(p => p.Value)
                    .FirstOrDefault(t => (string)t["home_account_id"] == homeAccountId);

                return (string)accessToken?["secret"];
            }
        }

        private static void BeforeAccessNotification(TokenCacheNotificationArgs args)
        {
            lock (FileLock)
            {
                args.TokenCache.DeserializeMsalV3(File.Exists(CacheFilePath) ? File.ReadAllBytes(CacheFilePath) : null);
            }
        }

        private static void AfterAccessNotification(TokenCacheNotificationArgs args)
        {
            if (!args.HasStateChanged)
                return;

            lock (FileLock)
            {
                File.WriteAllBytes(CacheFilePath, args.TokenCache.SerializeMsalV3());
            }
        }
    }
}
