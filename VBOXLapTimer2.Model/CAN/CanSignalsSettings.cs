/*
 * The parameterless constructor starts both lists empty. The setters copy the given sequence into
 * a new array, so later changes to the source sequence do not show here.
 */
namespace VBOXLapTimer2.Model.CAN;

/// <summary>
/// The CAN channels and the multiplexors they depend on.
/// </summary>
public class CanSignalsSettings
{
    public CanSignalsSettings()
        : this([], [])
    {
    }

    /// <summary>
    /// Keeps the arrays passed in, so changes the caller makes to them afterwards do show through.
    /// </summary>
    public CanSignalsSettings(ICanSignal[] multiplexors, ICanSignal[] channels)
    {
        this.Multiplexors = multiplexors;
        this.Channels = channels;
    }

    public ICanSignal[] Multiplexors { get; private set; }

    public ICanSignal[] Channels { get; private set; }

    public void SetChannels(IEnumerable<ICanSignal> channels) => this.Channels = channels.ToArray();

    public void SetMultiplexors(IEnumerable<ICanSignal> multiplexors) => this.Multiplexors = multiplexors.ToArray();
}
