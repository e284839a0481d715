// Working replacement of the maker's pipe discovery: a channel is the file
// <temp>/ipc-channels/<capability>/<pipe name>, and deleting it is the channel going away.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Nord.Communication.Ipc.Discovery
{
    public class PipeDiscovery : IPipeDiscovery
    {
        private static readonly string _channelsFolder = Path.Combine(Path.GetTempPath(), "ipc-channels");
        private FileSystemWatcher _watcher;

        public event Func<string, string, Task> OnPipeRemoved;

        public Task InitialSetup()
        {
            Directory.CreateDirectory(_channelsFolder);
            _watcher = new FileSystemWatcher(_channelsFolder) { IncludeSubdirectories = true };
            _watcher.Deleted += (s, e) =>
            {
                var parts = e.FullPath.Substring(_channelsFolder.Length + 1).Split(Path.DirectorySeparatorChar);
                if (parts.Length == 2)
                    OnPipeRemoved?.Invoke(parts[1], parts[0]);
            };
            _watcher.EnableRaisingEvents = true;
            return Task.CompletedTask;
        }

        public string[] ChannelsOfCapability(string capability)
        {
            var folder = Path.Combine(_channelsFolder, capability);
            return Directory.Exists(folder)
                ? Directory.GetFiles(folder).Select(Path.GetFileName).ToArray()
                : new string[0];
        }
    }
}
