using Windows.Networking.Connectivity;

namespace OceanSync.DesktopApp.Helper;

public static class NetworkHelper
{
    /// <summary>
    /// True when the current internet connection is metered (fixed or variable cost, roaming or
    /// over its data limit); false when there is no internet connection.
    /// </summary>
    public static bool IsMetered()
    {
        var cost = NetworkInformation.GetInternetConnectionProfile()?.GetConnectionCost();
        if (cost == null)
            return false;

        return cost.NetworkCostType is NetworkCostType.Fixed or NetworkCostType.Variable
               || cost.Roaming || cost.OverDataLimit;
    }
}
