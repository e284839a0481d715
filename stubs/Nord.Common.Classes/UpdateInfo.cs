// Stand-in for the maker's hosting library.
namespace Nord.Common.Classes
{
    public class UpdateInfo
    {
    }
}
