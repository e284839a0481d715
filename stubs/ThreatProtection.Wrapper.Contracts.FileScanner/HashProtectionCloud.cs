// Stand-in for the maker's engine wrapper: what the native engine reports.
using System.Collections.Generic;

namespace ThreatProtection.Wrapper.Contracts.FileScanner
{
    public class HashProtectionCloud
    {
        public List<string> Pe_extensions { get; set; }
        public List<string> Non_Pe_extensions { get; set; }
    }
}
