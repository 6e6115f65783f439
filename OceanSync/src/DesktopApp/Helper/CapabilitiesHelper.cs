/*
 * Answers whether the program may act for the user, using four checks: a MyBox subscription via
 * the auth service, the device activation flag in the registry, an OceanNext login, and an
 * internet probe through the HTTP service. Each check writes a debug log line when it fails and
 * returns its result, and the combined check calls them in a fixed order.
 */
using Microsoft.Extensions.Logging;

using OceanSync.DesktopApp.Models.Interfaces;

namespace OceanSync.DesktopApp.Helper;

public class CapabilitiesHelper
{
    private readonly ILogger<CapabilitiesHelper> _logger;
    private readonly IHttpService _httpService;
    private readonly IAuthService _authService;

    public CapabilitiesHelper(ILogger<CapabilitiesHelper> logger, IHttpService httpService, IAuthService authService)
    {
        _logger = logger;
        _httpService = httpService;
        _authService = authService;
    }

    public async Task<bool> UserIsLoggedInWithActivatedOceanNextAccount()
    {
        // The checks run left to right and stop at the first that returns true, so the internet
        // probe runs only when the three local checks all return false.
        var isLoggedInWithActivatedOceanNextAccount = HasActiveMyBoxSubscription() || DeviceIsActivated() || IsLoggedInWithOceanNextUser() || await HasActiveInternetConnection();
        return isLoggedInWithActivatedOceanNextAccount;
    }

    public bool HasActiveMyBoxSubscription()
    {
        if (!_authService.HasActiveMyBoxSubscription())
        {
            _logger.LogDebug("No active MyBox subscription");
            return false;
        }

        return true;
    }

    public bool DeviceIsActivated()
    {
        // A missing registry value reads as 0 and counts as not activated; any other number counts
        // as activated.
        var deviceActivation = RegistryHelper.ReadIntFromOceanSyncRegistry("DeviceActivated");

        if (deviceActivation == 0)
        {
            _logger.LogDebug("Device not activated");
            return false;
        }

        return true;
    }

    public bool IsLoggedInWithOceanNextUser()
    {
        if (!_authService.IsLoggedInWithOceanNextUser())
        {
            _logger.LogDebug("Not logged in with Ocean Next user");
            return false;
        }

        return true;
    }

    public async Task<bool> HasActiveInternetConnection()
    {
        if (!await _httpService.CheckInternetConnection())
        {
            _logger.LogDebug("No active internet connection");
            return false;
        }

        return true;
    }
}
