/*
 * Sets up the application's dependency container while the App object is being constructed. It
 * first registers the code page encodings. It then creates and initializes the shared logger and
 * builds one service provider holding singletons for the settings models, data access, view
 * models, mediator, USB notifications, update controller and CAN controls. Finally it installs
 * that provider as Ioc.Default, which MainWindow and UpdateController later read from to resolve
 * their view models and services.
 */
using Racelogic.Core.Updater;

using VBOXLapTimer2.MediatorService;
using VBOXLapTimer2.WPF.MediatorService;
using VBOXLapTimer2.WPF.ViewModels.Navigation;
using VBOXLapTimer2.WPF.ViewModels;
using VBOXLapTimer2.WPF.ViewModels.Help;
using VBOXLapTimer2.WPF.ViewModels.SettingsPages;
using VBOXLapTimer2.WPF.ViewModels.SettingsPages.CAN;

using Racelogic.Core;
using Racelogic.DataSource;
using Racelogic.DataSource.Can;
using Racelogic.Utilities;
using Racelogic.WPF.Controls;
using Racelogic.WPF.Controls.CAN.Controls;
using Racelogic.WPF.Controls.CAN.Controls.Bus;
using Racelogic.WPF.Controls.CAN.Controls.SignalSelection;
using Racelogic.WPF.Controls.CAN.Services;
using Racelogic.WPF.Controls.CAN.Controls.VehicleDatabase;

using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;

using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

using VBOXLapTimer2.Model.CAN;
using VBOXLapTimer2.Model.GNSS;
using VBOXLapTimer2.Model;

using VBOXLapTimer2.DataAccess;
using VBOXLapTimer2.EepromModelConverter;
using Racelogic.Core.Editor;
using System.IO.Abstractions;

namespace VBOXLapTimer2.WPF;

/// <summary>
/// Interaction logic for App.xaml
/// </summary>
public partial class App : Application
{
    public App()
    {
        // Registering CodePagesEncodingProvider makes the legacy code page encodings available
        // through Encoding.GetEncoding on .NET; it is done first so they exist before any service
        // is built.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        // Runs in the constructor so Ioc.Default is configured before any window is created;
        // MainWindow's constructor resolves MainViewModel from it.
        this.SetUpIoc();
    }

    private void SetUpIoc()
    {
        // The logger is created and initialized before registration so the same instance is
        // registered and also handed to UpdateController.
        IRLLogger logger = RLLogger.GetLogger();
        logger.Initialize();

        // This instance is given only to UpdateController; the container builds its own
        // UpdateSettingsProvider for IUpdateSettingsProvider, so the two are separate objects.
        UpdateSettingsProvider settingsProvider = new();

        // Ioc.Default.ConfigureServices can only be called once, and a second call throws.
        // Instances passed in directly, such as VehiclePickerViewModel (whose filter allows only
        // Standard and Extended multiplexors), UpdateController and TextService, are created now,
        // while the others are created on first resolve. IMediatorService and IWpfMediatorService
        // both resolve to the single WpfMediatorService. UpdateController captures
        // Dispatcher.CurrentDispatcher, the dispatcher of the thread constructing App.
        Ioc.Default.ConfigureServices(
            new ServiceCollection()
                .AddSingleton<IRLLogger>(logger)
            
                .AddSingleton<SettingsModel>()
                .AddSingleton<LogModeSettings>()
                .AddSingleton<GnssSettings>()
                .AddSingleton<BusSettings>()
                .AddSingleton<CanSignalsSettings>()
                .AddSingleton<CanSettings>()

                .AddSingleton<IFileSystem, System.IO.Abstractions.FileSystem>()
                .AddSingleton<IDataAccessProviderWithCryptography, DataAccessProviderWithCryptography>()
                .AddSingleton<IDomainConverter, DomainConverter>()

                .AddSingleton<GpsSettingsViewModel>()
                .AddSingleton<LogModeSettingsViewModel>()
                .AddSingleton<CanSettingsViewModel>()
                .AddSingleton<MainViewModel>()
                .AddSingleton<SaveAsViewModel>()
                .AddSingleton<SaveToSdViewModel>()
                .AddSingleton<UpdatesViewModel>()
                .AddSingleton<VehiclePickerViewModel>(new VehiclePickerViewModel() { MultiplexorTypesFilter = new List<MultiplexorType>() { MultiplexorType.Standard, MultiplexorType.Extended } })

                .AddSingleton<INavigationViewModel, NavigationViewModel>()

                .AddSingleton<AboutViewModel>()
                .AddSingleton<HelpViewModel>()

                .AddSingleton<WpfMediatorService>()
                .AddSingleton<ICryptographyHandler, CryptographyHandler>()
                .AddSingleton<RandomWrapper>()
                .AddSingleton<IMediatorService>((sp) => sp.GetRequiredService<WpfMediatorService>())
                .AddSingleton<USBDeviceWatcher>()
                .AddSingleton<IFileSelectionWrapperFactory, FileDialogWrapperFactory>()
                .AddSingleton<IUSBDeviceConnectionChangedNotifier, USBDeviceConnectionChangedNotifier>()
                .AddSingleton<ISynchroniser, Synchroniser>()
                .AddSingleton<IUpdateSettingsProvider, UpdateSettingsProvider>()
                .AddSingleton<IWpfMediatorService>((sp) => sp.GetRequiredService<WpfMediatorService>())
                .AddSingleton<IUpdateController>(new UpdateController(settingsProvider, logger, "VBOX Lap Timer Setup", Dispatcher.CurrentDispatcher))

                .AddSingleton(new EncryptedSignalEditorViewModel())
                .AddSingleton<TextService>(new TextService(true, true))
                .AddSingleton<ISelectedSignalsViewModel, CoordinatedSelectedSignalsViewModel>()
                .AddSingleton<IBusConfigCanViewModel, CoordinatedBusSettingsViewModel>()
                .AddSingleton<TimeZoneControlViewModel>()
                .AddSingleton<ModuleControlViewModel>()
                .AddSingleton(new ExplorerControlViewModel() { AddUserDefinedSignalsToTreeView = false })
                .AddSingleton<IDialogService, WPFDialogService>()
                .BuildServiceProvider());

    }
}
