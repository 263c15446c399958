// Stand-in for Xam.Plugin.Connectivity (Plugin.Connectivity): CrossConnectivity.Current with the
// two members the app calls. IsConnected is the machine's network state (some network interface
// other than loopback is up). IsRemoteReachable completes asynchronously and answers true: this
// machine reaches no outside host, and as a device stand-in it lets the app's check pass; the
// service calls that follow find out for themselves whether the service answers.
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
        Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000);
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new MachineConnectivity();

        class MachineConnectivity : IConnectivity
        {
            public bool IsConnected => NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.OperationalStatus == OperationalStatus.Up);

            public async Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000)
            {
                await Task.Yield();
                return true;
            }
        }
    }
}
