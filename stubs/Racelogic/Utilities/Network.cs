// Stand-in for the maker's Racelogic.Utilities library: whether any network connection is up.
using System.Net.NetworkInformation;

namespace Racelogic.Utilities;

public static class Network
{
    public static bool InternetAvailable() => NetworkInterface.GetIsNetworkAvailable();
}
