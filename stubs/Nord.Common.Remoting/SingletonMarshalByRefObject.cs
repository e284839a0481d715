// Stand-in for the maker's remoting library.
using System;

namespace Nord.Common.Remoting
{
    /// <summary>
    /// A remoted object whose lease never expires, so a host keeps it for the life of the domain.
    /// </summary>
    public abstract class SingletonMarshalByRefObject : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
