// Stand-in for the maker's Racelogic.Core library: reads an assembly's version and copyright notice.
using System.Reflection;

namespace Racelogic.Core;

public static class AssemblyInformation
{
    public static string? Version(Assembly assembly) => assembly.GetName().Version?.ToString();

    public static string? Copyright(Assembly assembly) => assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright;
}
