// Stand-in for the maker's Racelogic.Utilities library: the logger the program writes exceptions to.
namespace Racelogic.Utilities;

public interface IRLLogger
{
    void Initialize();

    void LogException(Exception exception, bool showDialog);
}
