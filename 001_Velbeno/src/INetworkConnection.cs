/*
 * Contract for checking network reachability and exposing the resulting connected state.
 */
namespace Velbeno
{
    public interface INetworkConnection
    {
        bool IsConnected { get; }
        void CheckNetworkConnection();
    }
}
