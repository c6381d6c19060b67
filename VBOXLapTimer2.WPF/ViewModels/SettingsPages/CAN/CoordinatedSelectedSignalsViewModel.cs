/*
 * Keeps the selected CAN channels and multiplexors in step with the CAN signal settings held by
 * the mediator service. The view model registers with a synchroniser when constructed.
 * FlushToDomainModel writes both collections out, and LoadFreshDomainModel replaces them with the
 * settings' current content. FD signals are dropped when flushing, and signals that cannot be
 * converted to a selection entry are dropped when loading.
 */
using Racelogic.WPF.Controls.CAN.Controls.SignalSelection;
using System.Collections.ObjectModel;
using System.Linq;
using VBOXLapTimer2.Model.CAN;
using VBOXLapTimer2.WPF.ExtensionMethods;
using VBOXLapTimer2.WPF.MediatorService;

namespace VBOXLapTimer2.WPF.ViewModels.SettingsPages.CAN
{
    public class CoordinatedSelectedSignalsViewModel : SelectedSignalsViewModel, IExternallyCoordinatedViewModel
    {
        private readonly IWpfMediatorService _service;

        public CoordinatedSelectedSignalsViewModel(IWpfMediatorService service, ISynchroniser synchroniser)
        {
            _service = service;

            synchroniser.RequestAdd(this);
        }

        public void FlushToDomainModel()
        {
            var canSignalSettings = _service.CanSignalsSettings;

            // No support for CAN FD signals
            canSignalSettings.SetChannels(SelectedSignals
                .Where(signal => signal.SourceSignal?.IsFd != true)
                .Select(signal => signal.ToICanSignal())
                .Select(signal =>
                {
                    // The flag comes from the collection the signal came from, not from the
                    // conversion. Signals that do not derive from CanSignalBase pass through
                    // unchanged.
                    if (signal is CanSignalBase canSignalBase)
                    {
                        canSignalBase.IsMultiplexor = false;
                    }

                    return signal;
                })
                .ToList());

            // Same pipeline as the channels, except that every converted signal is flagged as a
            // multiplexor.
            canSignalSettings.SetMultiplexors(SelectedMultiplexors
                .Where(signal => signal.SourceSignal?.IsFd != true)
                .Select(signal => signal.ToICanSignal())
                .Select(signal =>
                {
                    if (signal is CanSignalBase canSignalBase)
                    {
                        canSignalBase.IsMultiplexor = true;
                    }

                    return signal;
                })
                .ToList());
        }

        public void LoadFreshDomainModel()
        {
            var canSignalSettings = _service.CanSignalsSettings;

            // Both collections are cleared first, so repeated loads do not duplicate entries.
            SelectedSignals.Clear();
            SelectedMultiplexors.Clear();
            PopulateFrom(canSignalSettings.Channels, SelectedSignals);
            PopulateFrom(canSignalSettings.Multiplexors, SelectedMultiplexors);
        }

        internal static void PopulateFrom(ICanSignal[] signals, ObservableCollection<SelectedSignalViewModel> destinationCollection)
        {
            foreach (var signal in signals)
            {
                var selectedSignal = signal.ToSelectedSignalViewModel();
                // A signal the extension cannot map gives null and is skipped without error.
                if (selectedSignal != null)
                {
                    destinationCollection.Add(selectedSignal);
                }
            }
        }
    }
}
