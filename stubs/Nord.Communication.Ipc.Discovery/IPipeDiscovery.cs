// Stand-in for the maker's IPC library: finds the IPC channels of other processes.
using System;
using System.Threading.Tasks;

namespace Nord.Communication.Ipc.Discovery
{
    public interface IPipeDiscovery
    {
        /// <summary>Raised with the pipe name and the capability of a channel that went away.</summary>
        event Func<string, string, Task> OnPipeRemoved;

        Task InitialSetup();

        string[] ChannelsOfCapability(string capability);
    }
}
