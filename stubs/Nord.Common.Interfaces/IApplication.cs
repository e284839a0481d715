// Stand-in for the maker's hosting library: what a host program calls on the application it loads.
using System;
using Nord.Common.Classes;

namespace Nord.Common.Interfaces
{
    public interface IApplication
    {
        string AppName { get; }
        Version AppVersion { get; }
        int Main(string[] args);
        int Terminate();
        void UpdatesFound(UpdateFoundEventArgs e);
        void NoUpdatesFound();
        void UpdateInstalled();
        void UpdateRequiresReboot();
        void UpdateRequiresAppShutdown(UpdateInfo e);
        void UpdateCancelled();
        event EventHandler<AppReadyEventArgs> AppReady;
        event EventHandler CheckForUpdates;
        event EventHandler RequestRestart;
    }
}
