/*
 * Enables or disables signals in the explorer tree and in the vehicle-database picker so that a
 * selection cannot exceed the multiplexor limit. A refresh is triggered by any change to the
 * selected channels or multiplexors, to the explorer root's direct children, or to the picker's
 * WrappedSignals or SelectedModel. Refresh computes the number of free multiplexor slots and
 * reapplies both passes with it. The filter keeps no state beyond its references and the limit.
 */
using System.Collections.Generic;
using System.Linq;
using Racelogic.CanPackage;
using Racelogic.DataSource;
using Racelogic.DataSource.CanFd;
using Racelogic.WPF.Controls.CAN.Controls;
using Racelogic.WPF.Controls.CAN.Controls.Explorer;
using Racelogic.WPF.Controls.CAN.Controls.SignalSelection;
using Racelogic.WPF.Controls.CAN.Controls.VehicleDatabase;
using CommunityToolkit.Mvvm.ComponentModel;
using System.ComponentModel;
using Racelogic.WPF.Controls.CAN.Extensions;

namespace VBOXLapTimer2.WPF.ViewModels.SettingsPages.CAN
{
    /// <summary>
    /// Controls multiplexor signals' <see cref="IVehicleSignalWrapperReadOnly.IsEnabled"/>.
    /// </summary>
    internal sealed class MultiplexorLimitFilter
    {
        private readonly ExplorerControlViewModel explorer;
        private readonly int maximumMultiplexors;
        private readonly VehiclePickerViewModel picker;
        private readonly ISelectedSignalsViewModel selectedSignals;

        internal MultiplexorLimitFilter(ExplorerControlViewModel explorer, VehiclePickerViewModel picker, ISelectedSignalsViewModel selectedSignals, int maximumMultiplexors)
        {
            this.explorer = explorer;
            this.picker = picker;
            this.selectedSignals = selectedSignals;
            this.maximumMultiplexors = maximumMultiplexors;

            selectedSignals.SelectedMultiplexors.CollectionChanged += (_, _) => Refresh();
            selectedSignals.SelectedSignals.CollectionChanged += (_, _) => Refresh();

            // Only changes to the root's direct children trigger this handler; changes deeper in
            // the tree do not.
            explorer.SignalsCollection.Children.CollectionChanged += (_, _) => Refresh();
            picker.PropertyChanged += OnPickerPropertyChanged;

            // Applies the limits to whatever is already loaded at construction.
            Refresh();
        }

        private void OnPickerPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(VehiclePickerViewModel.WrappedSignals):
                case nameof(VehiclePickerViewModel.SelectedModel):
                    Refresh();
                    break;
            }
        }

        private void Refresh()
        {
            // The result can be zero or negative. For example, a limit of 2 with 2 multiplexors
            // selected gives 0.
            int remaining = maximumMultiplexors - selectedSignals.SelectedMultiplexors.Count;
            RefreshExplorer(remaining);
            RefreshVehicleDatabase(remaining);
        }

        private void RefreshExplorer(int remaining)
        {
            foreach (var node in SignalNodes(explorer.SignalsCollection))
            {
                // A node counts as disabled when adding it would need a new multiplexor slot. That
                // covers an unselected multiplexor, and a multiplexed signal whose multiplexor is
                // unselected or cannot be found. Other signals, and nodes without a signal, are
                // not affected.
                var disabled =
                    node.Signal?.MultiplexorType switch
                    {
                        MultiplexorType.Multiplexor => !IsMultiplexorSelected(node.Signal),
                        MultiplexorType.MultiplexedSignal => !IsMultiplexorSelected(node.FindAssociatedMultiplexor(explorer.SignalsCollection)?.Signal),
                        _ => false
                    };

                // With 0 slots left, an unselected multiplexor is disabled, while signals under an
                // already-selected multiplexor stay enabled.
                node.IsEnabled = !disabled || remaining > 0;
            }
        }

        private void RefreshVehicleDatabase(int remaining)
        {
            // Once any multiplexed signal is selected, this pass never disables.
            bool isMultiplexedSignalSelected = picker.WrappedSignals.Any(wrapper =>
                wrapper.IsSelected && wrapper.Signal?.MultiplexorType == MultiplexorType.MultiplexedSignal);

            // A null model counts as zero multiplexors.
            var multiplexorCount = picker.SelectedModel?.Signals.Count(static signal => signal.MultiplexorType == MultiplexorType.Multiplexor) ?? 0;

            // For a model with 3 multiplexors, 2 free slots disables its multiplexed signals,
            // while 3 free slots keeps them enabled.
            var disable = !isMultiplexedSignalSelected && multiplexorCount > remaining;

            // Only multiplexed signals are changed; wrappers for multiplexors and plain signals
            // keep their state.
            foreach (var wrapper in picker.WrappedSignals.Where(static w => w.Signal?.MultiplexorType == MultiplexorType.MultiplexedSignal))
            {
                wrapper.IsEnabled = !disable;
            }
        }

        private bool IsMultiplexorSelected(CanFdFullSignal? signal)
        {
            return signal != null && selectedSignals.SelectedMultiplexors.Any(selected => selected.SourceSignal.Equals(signal));
        }

        /// <summary>
        /// Depth-first walk that yields SignalModel nodes and descends into all other nodes. A
        /// SignalModel's own children are not visited.
        /// </summary>
        private static IEnumerable<SignalModel> SignalNodes(TreeNodeModel node)
        {
            foreach (var child in node.Children)
            {
                if (child is SignalModel signalModel)
                {
                    yield return signalModel;
                }
                else
                {
                    foreach (var nested in SignalNodes(child))
                    {
                        yield return nested;
                    }
                }
            }
        }
    }
}
