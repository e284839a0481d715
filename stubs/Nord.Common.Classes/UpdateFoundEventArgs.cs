// Stand-in for the maker's hosting library.
using System;

namespace Nord.Common.Classes
{
    public class UpdateFoundEventArgs : EventArgs
    {
    }
}
