using OceanSync.Core.Enums;

namespace OceanSync.Models.Helpers
{
    /// <summary>
    /// Queue priority (lower runs first) and the capabilities each command type needs.
    /// </summary>
    public class SyncCommandHelper
    {
        /// <summary>
        /// Sign-in and sign-out first, then local and cached reads, then cloud calls, then bulk
        /// transfers and uploads. A name that is no CommandType gets the cloud-call priority.
        /// </summary>
        public int GetQueuePriority(string commandName)
        {
            if (!Enum.TryParse(commandName, out CommandType commandType))
                return 2;

            return commandType switch
            {
                CommandType.LOGIN or CommandType.LOGINPASSWORD or CommandType.LOGOUT => 0,
                CommandType.ECHO or CommandType.OPENDEBUG or CommandType.ENABLEDEBUG or CommandType.GETCLOUDSYNCINFO
                    or CommandType.GETNEWS or CommandType.GETMESSAGES or CommandType.GETCLOUDSYNCNOTIFICATIONS => 1,
                CommandType.MYBOXPULLALL or CommandType.MYBOXPUSHALL or CommandType.MYBOXRESTART
                    or CommandType.MYBOXSHAREENTITY or CommandType.EXPOSURELOGS or CommandType.SUPPORTFILES => 3,
                _ => 2
            };
        }

        /// <summary>
        /// Only keys the sync engine fills are returned. Most commands need the cloud and a login.
        /// </summary>
        public List<Capability> GetRequiredCapabilities(CommandType commandType)
        {
            return commandType switch
            {
                // Local, or they answer offline themselves: login reports no internet, news comes
                // from the cache without a login.
                CommandType.ECHO or CommandType.OPENDEBUG or CommandType.ENABLEDEBUG or CommandType.GETCLOUDSYNCINFO
                    or CommandType.LOGIN or CommandType.LOGINPASSWORD or CommandType.LOGOUT
                    or CommandType.GETNEWS => new List<Capability>(),
                // Answered from the local cache when offline.
                CommandType.GETMESSAGES or CommandType.GETCLOUDSYNCNOTIFICATIONS => new List<Capability> { Capability.Authorized },
                // Support files need no login; the MyBox commands report database errors even when
                // logged out and check the login themselves.
                CommandType.SUPPORTFILES or CommandType.MYBOXPULLALL or CommandType.MYBOXPUSHALL
                    or CommandType.MYBOXRESTART or CommandType.MYBOXSHAREENTITY => new List<Capability> { Capability.Internet, Capability.Cloud },
                _ => new List<Capability> { Capability.Internet, Capability.Cloud, Capability.Authorized }
            };
        }
    }
}
