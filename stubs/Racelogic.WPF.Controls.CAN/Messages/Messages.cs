// Stand-in for the maker's Racelogic.WPF.Controls.CAN library: the messages the CAN controls and
// the program exchange over the messenger.
namespace Racelogic.WPF.Controls.CAN.Messages;

using CommunityToolkit.Mvvm.Messaging.Messages;
using Racelogic.DataSource;
using Racelogic.DataSource.CanFd;

/// <summary>Clears the selected signals and multiplexors.</summary>
public sealed class ResetMessage
{
    public static ResetMessage Create() => new();
}

/// <summary>Asks the vehicle picker for its database's version; the picker replies during Send.</summary>
public sealed class QueryVehicleDbVersionMessage : RequestMessage<(string Manufacturer, string Version, string ProductCode)>
{
    public static QueryVehicleDbVersionMessage Create() => new();
}

/// <summary>Tells the vehicle picker to read its database again.</summary>
public sealed class ReloadVehicleDbMessage
{
    public static ReloadVehicleDbMessage Create() => new();
}

/// <summary>Asks the selection to take a signal; <see cref="SignalSelected"/> tells whether it holds it afterwards.</summary>
public sealed class SignalSelectionMessage
{
    private SignalSelectionMessage(CanSignalWrapper wrapper) => Wrapper = wrapper;

    public CanSignalWrapper Wrapper { get; }

    public string[] SignalPath { get; private set; } = [];

    public bool SignalSelected { get; set; }

    public static SignalSelectionMessage Create(CanSignalWrapper wrapper) => new(wrapper);

    public void SetSignalPath(string[] path) => SignalPath = path;
}

/// <summary>Sets how many channels (<see cref="MultiplexorType.Channel"/>) or multiplexors (<see cref="MultiplexorType.Multiplexor"/>) can be selected.</summary>
public sealed record UpdateMaximumSignalsAllowedMessage(uint Maximum, MultiplexorType Kind)
{
    public static UpdateMaximumSignalsAllowedMessage Create(uint maximum, MultiplexorType kind) => new(maximum, kind);
}

/// <summary>Opens the signal editor on a signal, or on a new one when <see cref="Value"/> is null.</summary>
public sealed record EditSignalMessage(CanFdFullSignal? Value)
{
    public static EditSignalMessage Create(CanFdFullSignal? value) => new(value);
}

/// <summary>
/// The signal editor closed with <see cref="Signal"/>; <see cref="Token"/> 0 and no <see cref="Original"/>
/// mark a new signal, and named properties (such as "Discard") carry how it was closed.
/// </summary>
public sealed class HideSignalEditorMessage
{
    private readonly IReadOnlyDictionary<string, object> properties;

    private HideSignalEditorMessage(CanFdFullSignal? signal, long token, CanFdFullSignal? original, IReadOnlyDictionary<string, object> properties) =>
        (Signal, Token, Original, this.properties) = (signal, token, original, properties);

    public CanFdFullSignal? Signal { get; }

    public long Token { get; }

    public CanFdFullSignal? Original { get; }

    public static HideSignalEditorMessage Create(CanFdFullSignal? signal, long token = 0, CanFdFullSignal? original = null, IReadOnlyDictionary<string, object>? properties = null) =>
        new(signal, token, original, properties ?? new Dictionary<string, object>());

    /// <summary>The named property's value and whether it was set; the type's default when it was not.</summary>
    public (T? Value, bool Found) GetProperty<T>(string name) =>
        properties.TryGetValue(name, out var value) && value is T typed ? (typed, true) : (default, false);
}
