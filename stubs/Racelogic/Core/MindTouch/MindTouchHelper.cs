// Stand-in for the maker's Racelogic.Core library: where help pages live. The HELP_LINK_URL environment
// variable gives a format string ({0} = page id); the default is a Help folder beside the program,
// where this stub project ships a placeholder page, Help/VBLAPSetup.html.
namespace Racelogic.Core.MindTouch;

public static class MindTouchHelper
{
    public static string MindTouchLinkUrl { get; } = Environment.GetEnvironmentVariable("HELP_LINK_URL")
        ?? new Uri(Path.Combine(AppContext.BaseDirectory, "Help")).AbsoluteUri + "/{0}.html";
}
