/*
 * Checks for updates and shows the updater UI. When the internet is reachable, it asks registered
 * recipients for the vehicle database version, updates the vehicle ECU database and asks for it to
 * be reloaded, then queries for application updates for the VBoxLt2 product. An error or an empty
 * result shows an up-to-date window only when the user started the check; otherwise an updater
 * window lists the app, plugin, settings and help updates. Both paths save the user's
 * automatic-check choice, then run the caller's follow-up action and reactivate the parent window.
 * All window work goes through the dispatcher passed in.
 */
using System.Reflection;
using System.Windows;

using Racelogic.Core;
using Racelogic.Core.Updater;
using Racelogic.Utilities;
using Racelogic.WPF.Controls;
using System.Windows.Threading;
using Racelogic.DataSource;
using Racelogic.WPF.Controls.CAN.Controls.VehicleDatabase;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using Racelogic.WPF.Controls.CAN.Messages;

namespace VBOXLapTimer2.WPF
{
    /// <summary>
    /// Built once in App with a fixed title and the UI dispatcher, and registered as the
    /// IUpdateController singleton.
    /// </summary>
    public class UpdateController : IUpdateController
    {
        private readonly string _applicationTitle;
        /// <summary>
        /// Every window is created through this dispatcher, so it runs on the dispatcher's thread
        /// whatever thread GetUpdates resumes on after its awaits.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        private readonly IRLLogger _logger;
        /// <summary>
        /// Fixed to VBoxLt2 here; the constructor has no parameter for it.
        /// </summary>
        private readonly CheckForUpdates.Product _product;
        private readonly IUpdateSettingsProvider _settingProvider;

        public UpdateController(IUpdateSettingsProvider settingProvider, IRLLogger logger, string applicationTitle, Dispatcher dispatcher)
        {
            _settingProvider = settingProvider;
            _logger = logger;
            _applicationTitle = applicationTitle;
            _product = CheckForUpdates.Product.VBoxLt2;
            _dispatcher = dispatcher;
        }
        
        /// <summary>
        /// Because the method is async void, the caller gets control back at the first await and
        /// cannot observe failures, so everything is caught and logged below. When there is no
        /// internet or an exception occurs, postUpdateAction is not run and the parent window is
        /// not activated.
        /// </summary>
        public async void GetUpdates(Window parentWindow, bool calledByUser = false, Action postUpdateAction = null)
        {
            try
            {
                // With no connection the method returns silently, even when the user asked for the
                // check.
                if (!Network.InternetAvailable())
                {
                    return;
                }

                // Snapshot of the setting, shown in the up-to-date window and overwritten by
                // whatever the user leaves ticked there.
                bool checkForUpdatesSetting = _settingProvider.CheckForUpdatesAutomatically;
                // Retrieve Vehicle Files Version from ECU and compare it with the one contained in the Updates.xml file.
                // If the Version of the Vehicle Files has been updated, donwload and extract the file before displaying the Vehicle Picker control.
                if (Ioc.Default.GetService(typeof(VehiclePickerViewModel)) is VehiclePickerViewModel)
                {
                    // Send delivers the message synchronously, so Response is read only after any
                    // registered recipient has handled it.
                    QueryVehicleDbVersionMessage queryVehicleDbVersionMessage = QueryVehicleDbVersionMessage.Create();
                    WeakReferenceMessenger.Default.Send(queryVehicleDbVersionMessage);

                    // The reload message is sent only after this await completes, so recipients
                    // reload once the ECU database check is done.
                    await CheckForUpdates.VehicleEcuDatabase(queryVehicleDbVersionMessage.Response.Manufacturer, queryVehicleDbVersionMessage.Response.Version, queryVehicleDbVersionMessage.Response.ProductCode);

                    WeakReferenceMessenger.Default.Send(ReloadVehicleDbMessage.Create());
                }

                // The version is taken from the entry assembly, so the running executable decides
                // what counts as an update.
                CheckForUpdates.Result result = await new CheckForUpdates(_product, Assembly.GetEntryAssembly(), _applicationTitle).GetAsync();

                // An error and "nothing to do" are handled the same way: an automatic check shows
                // nothing, and a user-started check shows the up-to-date window.
                if (result.HasError || result.NothingToDo)
                {
                    if (calledByUser)
                    {
                        // Invoke blocks until the modal dialog closes, so the setting is saved
                        // before the completion step below runs.
                        this._dispatcher.Invoke(() =>
                                               {
                                                   var updaterWindow = new UpdaterWindow(result)
                                                                       {
                                                                           UpToDate = true,
                                                                           CheckForUpdatesAutomatically = checkForUpdatesSetting,
                                                                           UpdatesPreChecked = true,
                                                                       };
                                                   updaterWindow.ShowDialog();
                                                   checkForUpdatesSetting = updaterWindow.CheckForUpdatesAutomatically;
                                                   PersistUpdateSetting(checkForUpdatesSetting);
                                               });
                    }

                    // Runs for both the error and the up-to-date outcomes, whether or not a window
                    // was shown.
                    OnUpdateCheckDone(postUpdateAction, parentWindow);
                    return;
                }

                ProcessUpdates(result, parentWindow, postUpdateAction);
            }
            catch (Exception exception)
            {
                _logger.LogException(exception, showDialog: false);
            }
        }

        /// <summary>
        /// The action runs on the calling thread, while activation is marshalled to the UI thread;
        /// a null window is skipped.
        /// </summary>
        private void OnUpdateCheckDone(Action postUpdateAction, Window owningWindow)
        {
            postUpdateAction?.Invoke();

            this._dispatcher.Invoke(() => owningWindow?.Activate());
        }

        /// <summary>
        /// Writes and saves only when the value actually changed, so an unchanged choice causes no
        /// save.
        /// </summary>
        private void PersistUpdateSetting(bool setting)
        {
            if (this._settingProvider.CheckForUpdatesAutomatically != setting)
            {
                this._settingProvider.CheckForUpdatesAutomatically = setting;
                this._settingProvider.Save();
            }
        }

        /// <summary>
        /// The dialog, the save and the completion step all run inside one dispatcher call, so
        /// OnUpdateCheckDone's own Invoke runs directly on the same thread.
        /// </summary>
        private void ProcessUpdates(CheckForUpdates.Result updatesResult, Window owningWindow, Action postUpdateAction)
        {
            this._dispatcher.Invoke(
                                    () =>
                                    {
                                        var updaterWindow = new UpdaterWindow
                                                            (updatesResult.AppAndPlugins, updatesResult.Settings, updatesResult.HelpPages)
                                                            {
                                                                AutomaticShutDown = true,
                                                                DisplayCurrentVersionRevision = false,
                                                                DontShutDownAfterInstall = false,
                                                                Owner = owningWindow,
                                                                UpdatesPreChecked = true,
                                                                CheckForUpdatesAutomatically = this._settingProvider.CheckForUpdatesAutomatically
                                                            };
                                        updaterWindow.ShowDialog();
                                        // Read after the modal dialog closes, so any change the
                                        // user made in the window is kept.
                                        PersistUpdateSetting(updaterWindow.CheckForUpdatesAutomatically);
                                        OnUpdateCheckDone(postUpdateAction, owningWindow);
                                    });
        }
    }
}
