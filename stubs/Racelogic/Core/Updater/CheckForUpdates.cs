// Stand-in for the maker's Racelogic.Core library: the update check. There is no update server here, so it
// answers "nothing to do" without any network call.
using System.Reflection;

namespace Racelogic.Core.Updater;

public class CheckForUpdates
{
    public CheckForUpdates(Product product, Assembly assembly, string title)
    {
    }

    public enum Product
    {
        VBoxLt2,
    }

    public static Task VehicleEcuDatabase(string manufacturer, string version, string productCode) => Task.CompletedTask;

    public Task<Result> GetAsync() => Task.FromResult(new Result { NothingToDo = true });

    public class Result
    {
        public bool HasError { get; init; }

        public bool NothingToDo { get; init; }

        public IReadOnlyList<string> AppAndPlugins { get; init; } = [];

        public IReadOnlyList<string> Settings { get; init; } = [];

        public IReadOnlyList<string> HelpPages { get; init; } = [];
    }
}
