// Stand-in for the maker's Racelogic.DataSource library: the texts naming the user's own signals'
// place in the signal tree.
namespace Racelogic.DataSource;

public static class Resources
{
    public const string Custom = "Custom";

    public const string User = "User";
}
