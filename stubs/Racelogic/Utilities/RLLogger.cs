// Stand-in for the maker's Racelogic.Utilities library: appends exceptions to a log file under the user's
// local application data; it shows no dialog.
using System.Reflection;

namespace Racelogic.Utilities;

public class RLLogger : IRLLogger
{
    private static readonly RLLogger Shared = new();

    private readonly string folder = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        Assembly.GetEntryAssembly()?.GetName().Name ?? "RLLogger");

    public static IRLLogger GetLogger() => Shared;

    public void Initialize()
    {
        Directory.CreateDirectory(folder);
        Write("Started");
    }

    public void LogException(Exception exception, bool showDialog) => Write(exception.ToString());

    private void Write(string text)
    {
        lock (this)
        {
            File.AppendAllText(Path.Combine(folder, "log.txt"), $"{DateTime.Now:O} {text}{Environment.NewLine}");
        }
    }
}
