/*
 * Backs the CAN settings page. It builds one picker control for each group of CAN source types and
 * tracks how many channels and multiplexors are selected in the shared selected-signals view
 * model. It also shows or hides the signal editor in response to messenger messages. The
 * constructor registers for messages, resolves services from Ioc.Default, announces the channel
 * and multiplexor limits, and then hands those limits to the multiplexor filter and the
 * auto-selector. An edit message sets the inbound signal and shows the editor, and a hide message
 * keeps the editor's result and collapses it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using Racelogic.DataSource;
using Racelogic.DataSource.CanFd;
using Racelogic.WPF.Controls.CAN;
using Racelogic.WPF.Controls.CAN.Controls;
using Racelogic.WPF.Controls.CAN.Controls.Module;
using Racelogic.WPF.Controls.CAN.Controls.SignalSelection;
using Racelogic.WPF.Controls.CAN.Controls.VehicleDatabase;
using Racelogic.WPF.Controls.CAN.Messages;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Resources = VBOXLapTimer2.WPF.Properties.Resources;

namespace VBOXLapTimer2.WPF.ViewModels.SettingsPages.CAN
{
    public class CanSettingsViewModel : ObservableRecipient,
        IRecipient<HideSignalEditorMessage>,
        IRecipient<EditSignalMessage>
    {
        private readonly ISelectedSignalsViewModel selectedSignalsViewModel;
        private readonly CanFdSignalFilter canFdSignalFilter;
        private readonly MultiplexorLimitFilter multiplexorLimitFilter;
        private readonly UserSignalAutoSelector userSignalAutoSelector;

        private CanFdFullSignal signalEditorInboundSignal;
        private CanFdFullSignal signalEditorOutboundSignal;
        /// <summary>
        /// Starts empty and is replaced in the constructor.
        /// </summary>
        private Dictionary<CanSourceTypes, UserControl> supportedSourceTypeControls = new();
        private Visibility signalEditorVisibility = Visibility.Collapsed;
        private string title = string.Empty;
        /// <summary>
        /// Default limits of 2 multiplexors and 32 signals. They are announced once in the
        /// constructor and passed by value to the filter and the auto-selector, so setting the
        /// properties later does not reach those objects.
        /// </summary>
        private uint maxMultiplexors = 2;
        private uint maxSignals = 32;

        public CanSettingsViewModel()
        {
            // Registers for both message types this class receives.
            Messenger.RegisterAll(this);

            VehiclePicker = Ioc.Default.GetRequiredService<VehiclePickerViewModel>();

            var explorer = Ioc.Default.GetRequiredService<ExplorerControlViewModel>();
            canFdSignalFilter = new CanFdSignalFilter(explorer);

            // Each picker control gets its own view model as DataContext; the explorer view model
            // is shared with the signal filter.
            var vehicleDatabaseSignalPicker = new VehicleSignalPicker() { DataContext = VehiclePicker };
            var userSignalPicker = new UserConfigurableControl() { DataContext = explorer };
            var canModuleSignalPicker = new RacelogicModuleControl() { DataContext = Ioc.Default.GetRequiredService<ModuleControlViewModel>() };

            // Keys are flag combinations joined with bitwise OR, so one control can serve several
            // source types. For example, VbMessage, CustomDbc, GenericObd and KnownObd all map to
            // the user-configurable picker.
            SupportedSourceTypeControls = new Dictionary<CanSourceTypes, UserControl>
            {
                { CanSourceTypes.VehicleFeatures | CanSourceTypes.PreciseDatabase, vehicleDatabaseSignalPicker },
                { CanSourceTypes.VbMessage | CanSourceTypes.CustomDbc | CanSourceTypes.GenericObd | CanSourceTypes.KnownObd, userSignalPicker },
                { CanSourceTypes.CanModule, canModuleSignalPicker },
            };

            selectedSignalsViewModel = Ioc.Default.GetRequiredService<ISelectedSignalsViewModel>();
            // These handlers turn collection changes into change notifications for the two count
            // properties.
            selectedSignalsViewModel.SelectedSignals.CollectionChanged += OnSelectedSignalsChanged;
            selectedSignalsViewModel.SelectedMultiplexors.CollectionChanged += OnSelectedMultiplexorsChanged;

            // Adhere to the initial reported limits
            Messenger.Send(UpdateMaximumSignalsAllowedMessage.Create(MaxMultiplexors, MultiplexorType.Multiplexor));
            // The same limit message is sent twice, with the multiplexor type telling multiplexors
            // apart from ordinary channels.
            Messenger.Send(UpdateMaximumSignalsAllowedMessage.Create(MaxSignals, MultiplexorType.Channel));
            // The filter takes the limit as an int, so the uint value is cast here.
            multiplexorLimitFilter = new MultiplexorLimitFilter(explorer, VehiclePicker, selectedSignalsViewModel, (int)MaxMultiplexors);

            userSignalAutoSelector = new UserSignalAutoSelector(Ioc.Default.GetRequiredService<IDialogService>(), maximumSignals: MaxSignals, maximumMultiplexors: MaxMultiplexors);
        }

        public VehiclePickerViewModel VehiclePicker { get; }

        public Dictionary<CanSourceTypes, UserControl> SupportedSourceTypeControls
        {
            get => supportedSourceTypeControls;
            set => SetProperty(ref supportedSourceTypeControls, value);
        }

        public CanFdFullSignal SignalEditorInboundSignal
        {
            get => signalEditorInboundSignal;
            set => SetProperty(ref signalEditorInboundSignal, value);
        }

        public CanFdFullSignal SignalEditorOutboundSignal
        {
            get => signalEditorOutboundSignal;
            set => SetProperty(ref signalEditorOutboundSignal, value);
        }

        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        public Visibility SignalEditorVisibility
        {
            get => signalEditorVisibility;
            set
            {
                SetProperty(ref signalEditorVisibility, value);
                // Title is recomputed every time visibility is set, hiding included. A null
                // inbound signal gives the add-new title, and any other value gives the edit
                // title.
                Title = SignalEditorInboundSignal == null ? Resources.AddNewSignal : Resources.EditSignal;
            }
        }

        public uint MaxMultiplexors
        {
            get => maxMultiplexors;
            set => SetProperty(ref maxMultiplexors, value);
        }

        public uint MaxSignals
        {
            get => maxSignals;
            set => SetProperty(ref maxSignals, value);
        }

        public bool SupportsMultiplexors
        {
            // A maximum of zero means multiplexors are not supported.
            get => maxMultiplexors != 0;
        }

        public int SelectedChannelCount => selectedSignalsViewModel.SelectedSignals.Count;

        public int SelectedMultiplexorCount => selectedSignalsViewModel.SelectedMultiplexors.Count;

        private void OnSelectedSignalsChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(SelectedChannelCount));
        }

        private void OnSelectedMultiplexorsChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(SelectedMultiplexorCount));
        }

        public void Receive(HideSignalEditorMessage message)
        {
            // The editor's result is stored before the editor is collapsed.
            SignalEditorOutboundSignal = message.Signal;
            SignalEditorVisibility = Visibility.Collapsed;
        }

        public void Receive(EditSignalMessage message)
        {
            // Set first, because setting the visibility recomputes Title from it.
            SignalEditorInboundSignal = message.Value;
            // An encrypted signal keeps the editor collapsed. A null value opens the editor for a
            // new signal, which is why Title becomes the add-new text.
            SignalEditorVisibility = (message.Value?.IsEncrypted == true) ? Visibility.Collapsed : Visibility.Visible;
            // Clears any result left over from the previous edit.
            SignalEditorOutboundSignal = null;
        }
    }
}
