// Stand-in for the maker's Racelogic.Utilities.Win library: watches removable drives by polling the ready
// removable drives about once a second and calls back when that set changes.
using System.IO;
using System.Windows;
using System.Windows.Threading;

namespace Racelogic.Utilities.Win;

public static class DiskUtils
{
    private static DispatcherTimer? timer;

    public static void RemovableMediaRegisterForChangeNotificationsAndStartMonitoring(Window owner, Action onChange)
    {
        RemovableMediaStopMonitoring();
        HashSet<string> drives = ReadyRemovableDrives();
        timer = new DispatcherTimer(TimeSpan.FromSeconds(1), DispatcherPriority.Background, (_, _) =>
        {
            HashSet<string> now = ReadyRemovableDrives();
            if (!now.SetEquals(drives))
            {
                drives = now;
                onChange();
            }
        }, owner.Dispatcher);
    }

    public static void RemovableMediaStopMonitoring()
    {
        timer?.Stop();
        timer = null;
    }

    private static HashSet<string> ReadyRemovableDrives()
        => DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Removable && d.IsReady).Select(d => d.Name).ToHashSet();
}
