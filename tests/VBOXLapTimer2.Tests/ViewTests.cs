/*
 * Checks, without opening a window, two things the WPF program needs at load time. It scans the
 * program's XAML for x:Static references and resolves each one by reflection in the program's
 * assembly. It also checks that the help link points to a local file that exists.
 */
namespace VBOXLapTimer2.Tests;

using System.Reflection;
using System.Text.RegularExpressions;
using Racelogic.Core.MindTouch;
using VBOXLapTimer2.WPF.Properties;

/// <summary>
/// What the windows need when they load on Windows, checked without a window.
/// </summary>
public class ViewTests
{
    /// <summary>WPF's x:Static finds public static members only, so every one the program's XAML names must be public.</summary>
    [Fact]
    public void EveryStaticMemberTheXamlNamesIsPublic()
    {
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        // Walks up from the test output folder to the folder holding the solution file. If no
        // ancestor holds it, Parent becomes null and the loop fails with an exception.
        while (!File.Exists(Path.Combine(root.FullName, "VBOXLapTimer2.sln")))
        {
            root = root.Parent!;
        }

        Assembly program = typeof(Resources).Assembly;
        int found = 0;
        foreach (string file in Directory.GetFiles(Path.Combine(root.FullName, "VBOXLapTimer2.WPF"), "*.xaml", SearchOption.AllDirectories))
        {
            string xaml = File.ReadAllText(file);
            // Maps each xmlns prefix to its CLR namespace. Only declarations without an assembly
            // part match, because the namespace must be followed straight by the closing quote.
            var namespaces = Regex.Matches(xaml, @"xmlns:(\w+)=""clr-namespace:([\w.]+)""").ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
            // Matches references of the form {x:Static prefix:Type.Member}.
            foreach (Match use in Regex.Matches(xaml, @"\{x:Static (\w+):(\w+)\.(\w+)\}"))
            {
                // A prefix missing from the map throws here, so a reference to an unmatched
                // namespace also fails the test.
                Type? type = program.GetType($"{namespaces[use.Groups[1].Value]}.{use.Groups[2].Value}");
                Assert.True(type is { IsPublic: true } && type.GetMember(use.Groups[3].Value, BindingFlags.Public | BindingFlags.Static).Length == 1, $"{Path.GetFileName(file)}: {use.Value}");
                found++;
            }
        }

        // More than 20 references must be found, so a pattern that stops matching fails the test
        // instead of passing with nothing checked.
        Assert.True(found > 20);
    }

    [Fact]
    public void HelpLinkOpensThePageThatShipsWithTheProgram()
    {
        var page = new Uri(string.Format(MindTouchHelper.MindTouchLinkUrl, "VBLAPSetup"));

        // The formatted help link must be a file URI whose local path exists next to the program.
        Assert.True(File.Exists(page.LocalPath));
    }
}
