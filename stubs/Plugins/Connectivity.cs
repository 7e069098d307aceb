// Stand-in for Xamarin.Essentials' Connectivity: the served 1.8.1 throws
// NotImplementedInReferenceAssemblyException for it on every platform that runs here. Its first
// value comes from this machine's network interfaces.
using System.Net.NetworkInformation;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        None,
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; set; } =
            NetworkInterface.GetIsNetworkAvailable() ? NetworkAccess.Internet : NetworkAccess.None;
    }
}
