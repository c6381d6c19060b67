/*
 * Domain form of a clear-text CAN signal, immutable once built: frame placement, scaling, limits
 * and multiplexor settings, with the common fields passed on to CanSignalBase.
 */
namespace VBOXLapTimer2.Model.CAN;

using Racelogic.DataSource;

public class UnencryptedCanSignal : CanSignalBase, IUnencryptedCanSignal
{
    /// <summary>
    /// The parameter order differs from the property order (flags first, id fourth), so callers
    /// passing arguments by position must follow this list.
    /// </summary>
    public UnencryptedCanSignal(
        UnencryptedSignalFlags flags,
        byte dlc,
        byte length,
        int id,
        byte startBit,
        MultiplexorType multiplexorType,
        float? multiplexorValue,
        float factor,
        float offset,
        float maximum,
        float minimum,
        string name,
        string group,
        string units,
        string source,
        bool isMultiplexor,
        bool arePropertiesProtected,
        bool isIdExtended)
        : base(name, group, units, source, isMultiplexor, arePropertiesProtected)
    {
        (this.Flags, this.DLC, this.Length, this.ID, this.StartBit) = (flags, dlc, length, id, startBit);
        (this.MultiplexorType, this.MultiplexorValue) = (multiplexorType, multiplexorValue);
        (this.Factor, this.Offset, this.Maximum, this.Minimum) = (factor, offset, maximum, minimum);
        this.IsIdExtended = isIdExtended;
    }

    public UnencryptedSignalFlags Flags { get; }

    public byte DLC { get; }

    public byte Length { get; }

    public int ID { get; }

    /// <summary>
    /// Kept only in the domain and in the metadata; the clear slot has no extended-ID field.
    /// </summary>
    public bool IsIdExtended { get; }

    public byte StartBit { get; }

    public MultiplexorType MultiplexorType { get; }

    /// <summary>
    /// Null when no value applies; the converter fills it only for the Value multiplexor type and
    /// writes null as 0f.
    /// </summary>
    public float? MultiplexorValue { get; }

    public float Factor { get; }

    public float Offset { get; }

    public float Maximum { get; }

    public float Minimum { get; }
}
