// Stand-in for the maker's Racelogic.Licensing library: the usage-metrics client. There is no metrics server
// here, so it sends nothing and only writes the action to the debug output.
using System.Diagnostics;

namespace Racelogic.Licensing;

public class SoftwareUsageLogger
{
    public static SoftwareUsageLogger Instance { get; } = new();

    public void Push(string? action, string? details) => Debug.WriteLine($"Usage: {action} {details}");
}
