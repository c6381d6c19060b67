// Stand-in for the maker's Racelogic.WPF.Controls.CAN library: the selected channels and
// multiplexors. Takes signals from SignalSelectionMessage within the limits that
// UpdateMaximumSignalsAllowedMessage sets, and clears on ResetMessage.
namespace Racelogic.WPF.Controls.CAN.Controls.SignalSelection;

using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Racelogic.DataSource;
using Racelogic.DataSource.CanFd;
using Racelogic.WPF.Controls.CAN.Messages;

public interface ISelectedSignalsViewModel
{
    ObservableCollection<SelectedSignalViewModel> SelectedSignals { get; }

    ObservableCollection<SelectedSignalViewModel> SelectedMultiplexors { get; }
}

/// <summary>A selected signal, where it came from (a <see cref="CanSourceTypes"/> name) and the tree path it was picked under.</summary>
public class SelectedSignalViewModel(CanFdFullSignal sourceSignal, string source, string[] signalPath, bool isMultiplexor)
{
    public CanFdFullSignal SourceSignal { get; } = sourceSignal;

    public string Source { get; } = source;

    public string[] SignalPath { get; } = signalPath;

    public bool IsMultiplexor { get; } = isMultiplexor;
}

public class SelectedSignalsViewModel : ObservableRecipient, ISelectedSignalsViewModel
{
    // No limit until UpdateMaximumSignalsAllowedMessage sets one.
    private uint maximumSignals = uint.MaxValue;
    private uint maximumMultiplexors = uint.MaxValue;

    public SelectedSignalsViewModel()
    {
        Messenger.Register<SelectedSignalsViewModel, SignalSelectionMessage>(this, static (r, m) => r.Select(m));
        Messenger.Register<SelectedSignalsViewModel, UpdateMaximumSignalsAllowedMessage>(this, static (r, m) => r.SetMaximum(m));
        Messenger.Register<SelectedSignalsViewModel, ResetMessage>(this, static (r, _) => r.Reset());
    }

    public ObservableCollection<SelectedSignalViewModel> SelectedSignals { get; } = [];

    public ObservableCollection<SelectedSignalViewModel> SelectedMultiplexors { get; } = [];

    private void Select(SignalSelectionMessage message)
    {
        var signal = message.Wrapper.Signal;
        var isMultiplexor = signal.MultiplexorType == MultiplexorType.Multiplexor;
        var list = isMultiplexor ? SelectedMultiplexors : SelectedSignals;
        var selected = list.Any(s => s.SourceSignal == signal);
        if (!selected && list.Count < (isMultiplexor ? maximumMultiplexors : maximumSignals))
        {
            list.Add(new SelectedSignalViewModel(signal, message.Wrapper.Source.ToString(), message.SignalPath, isMultiplexor));
            selected = true;
        }

        message.SignalSelected = selected;
    }

    private void SetMaximum(UpdateMaximumSignalsAllowedMessage message)
    {
        if (message.Kind == MultiplexorType.Multiplexor)
        {
            maximumMultiplexors = message.Maximum;
        }
        else if (message.Kind == MultiplexorType.Channel)
        {
            maximumSignals = message.Maximum;
        }
    }

    private void Reset()
    {
        SelectedSignals.Clear();
        SelectedMultiplexors.Clear();
    }
}
