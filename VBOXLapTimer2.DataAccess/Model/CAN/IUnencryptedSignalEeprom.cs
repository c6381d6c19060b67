namespace VBOXLapTimer2.DataAccess.Model.CAN;

/// <summary>A signal slot stored in the clear; the rest of the signal is in its metadata.</summary>
public interface IUnencryptedSignalEeprom
{
    int ID { get; }

    byte DLC { get; }

    byte Flags { get; }

    byte Length { get; }

    byte StartBit { get; }

    byte MultiplexorType { get; }

    float MultiplexorValue { get; }

    float Factor { get; }

    float Offset { get; }

    float Maximum { get; }

    float Minimum { get; }

    byte[] Name { get; }

    byte[] Units { get; }
}
