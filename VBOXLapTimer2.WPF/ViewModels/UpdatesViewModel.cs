/*
 * Handles software update checks. A manual check runs through CheckForUpdatesCommand, an automatic
 * one through RunUpdateIfAutomaticUpdatesEnabled, and a toggle stores the automatic-check setting.
 * Both kinds of check run the update controller on a thread-pool task and log exceptions instead
 * of rethrowing them.
 */
namespace VBOXLapTimer2.WPF.ViewModels;

using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Racelogic.Licensing;
using Racelogic.Utilities;
using VBOXLapTimer2.WPF.Messaging;

public class UpdatesViewModel : ObservableRecipient
{
    private readonly IRLLogger _logger;
    private readonly IUpdateSettingsProvider _settingProvider;
    private readonly IUpdateController _updateController;
    private bool _checkForUpdatesAutomatically;
    private IRelayCommand checkForUpdatesCommand;
    private IRelayCommand toggleAutoCheckForUpdatesCommand;

    public UpdatesViewModel(IRLLogger logger, IUpdateController updateController, IUpdateSettingsProvider settingProvider)
    {
        _logger = logger;
        _updateController = updateController;
        _settingProvider = settingProvider;
        // A snapshot of the stored setting; only the toggle command keeps this value and the
        // provider in step.
        _checkForUpdatesAutomatically = _settingProvider.CheckForUpdatesAutomatically;
    }

    /// <summary>
    /// The command parameter must be a Window; when it is null the command is disabled.
    /// </summary>
    public IRelayCommand CheckForUpdatesCommand => checkForUpdatesCommand ?? (checkForUpdatesCommand = new RelayCommand<Window>(ExecuteCheckForUpdates, CanCheckForUpdates));

    public bool CheckForUpdatesAutomatically
    {
        get => _checkForUpdatesAutomatically;
        set => SetProperty(ref _checkForUpdatesAutomatically, value);
    }

    public IRelayCommand ToggleAutoCheckForUpdatesCommand => toggleAutoCheckForUpdatesCommand ?? (toggleAutoCheckForUpdatesCommand = new RelayCommand(ToggleAutoCheckForUpdates, CanToggleAutoCheckForUpdates));

    private bool CanCheckForUpdates(Window window)
    {
        return window != null;
    }

    private void ExecuteCheckForUpdates(Window window)
    {
        RunUpdate(window, true);
    }

    /// <summary>
    /// Reads the provider directly rather than the bound property, so it follows the last saved
    /// value.
    /// </summary>
    public void RunUpdateIfAutomaticUpdatesEnabled(Window window)
    {
        if (_settingProvider.CheckForUpdatesAutomatically)
        {
            RunUpdate(window, false);
        }
    }

    private void RunUpdate(Window window, bool isManual)
    {
        try
        {
            // The task is not awaited, so the caller returns at once. The inner catch logs
            // failures from GetUpdates, which would otherwise go unobserved on the task. The outer
            // catch covers starting the task.
            Task.Run(() =>
            {
                try
                {
                    // isManual is true from the command and false for automatic checks. The
                    // callback pushes the software usage log through its singleton.
                    _updateController.GetUpdates(window, isManual, () => SoftwareUsageLogger.Instance.Push(null, null));
                }
                catch (Exception ex)
                {
                    _logger.LogException(ex, false);
                }
            });
        }
        catch (Exception ex)
        {
            _logger.LogException(ex, false);
        }
    }

    private bool CanToggleAutoCheckForUpdates()
    {
        return true;
    }

    private void ToggleAutoCheckForUpdates()
    {
        // Flips the bound value, copies it to the provider and saves, so the change persists.
        // Setting the property on its own only raises change notification.
        CheckForUpdatesAutomatically = !CheckForUpdatesAutomatically;
        _settingProvider.CheckForUpdatesAutomatically = CheckForUpdatesAutomatically;
        _settingProvider.Save();
    }
}
