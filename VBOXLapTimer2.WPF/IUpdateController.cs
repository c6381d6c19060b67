/*
 * Starts an update check from a parent window, with an optional action to run afterwards, and
 * stores the automatic-check setting.
 */
namespace VBOXLapTimer2.WPF;

using System.Windows;

public interface IUpdateController
{
    void GetUpdates(Window parentWindow, bool calledByUser = false, Action postUpdateAction = null);
}

public interface IUpdateSettingsProvider
{
    bool CheckForUpdatesAutomatically { get; set; }

    void Save();
}
