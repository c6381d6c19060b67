namespace VBOXLapTimer2.Model.CAN;

using Racelogic.DataSource;

public interface ICanSignal
{
    string Name { get; }

    string Group { get; }

    string Units { get; }

    string Source { get; }

    bool IsMultiplexor { get; }

    bool ArePropertiesProtected { get; }
}

/// <summary>
/// A signal whose frame layout (ID, position, scaling and multiplexing) is known.
/// </summary>
public interface IUnencryptedCanSignal : ICanSignal
{
    UnencryptedSignalFlags Flags { get; }

    byte DLC { get; }

    byte Length { get; }

    int ID { get; }

    bool IsIdExtended { get; }

    byte StartBit { get; }

    MultiplexorType MultiplexorType { get; }

    /// <summary>
    /// Set only when <see cref="MultiplexorType"/> is <see cref="MultiplexorType.Value"/>.
    /// </summary>
    float? MultiplexorValue { get; }

    float Factor { get; }

    float Offset { get; }

    float Maximum { get; }

    float Minimum { get; }
}

[Flags]
public enum UnencryptedSignalFlags
{
    None = 0,
    Signed = 1,
    BigEndian = 2,
    Float = 4,
}
