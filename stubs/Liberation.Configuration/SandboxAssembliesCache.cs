// Stand-in for the maker's configuration library: remembers the program's entry assembly.
using System.Reflection;

namespace Liberation.Configuration
{
    public static class SandboxAssembliesCache
    {
        private static Assembly _entryAssembly;

        public static void Initialize(Assembly entryAssembly, string processFileName)
        {
            _entryAssembly = entryAssembly;
        }

        public static string EntryAssemblyLocation()
        {
            return _entryAssembly?.Location;
        }
    }
}
