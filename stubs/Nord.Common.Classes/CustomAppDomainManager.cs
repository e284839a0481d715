// Stand-in for the maker's hosting library: the domain manager a host program may install.
using System;

namespace Nord.Common.Classes
{
    public class CustomAppDomainManager : AppDomainManager
    {
    }
}
