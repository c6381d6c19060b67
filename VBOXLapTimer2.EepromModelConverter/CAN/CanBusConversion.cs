/*
 * Converts CAN bus settings between the domain BusSettings and the CanBusEeprom struct, in both
 * directions.
 */
namespace VBOXLapTimer2.EepromModelConverter.CAN;

using Racelogic.DataSource.Can;
using VBOXLapTimer2.DataAccess.Model.CAN;

/// <summary>
/// Converts between the CanBus domain type and the eeprom structure.
/// </summary>
internal static class CanBusConversion
{
    /// <summary>
    /// The stored baud rate is in thousands, so 500 becomes 500000. Any nonzero flag byte reads as
    /// true.
    /// </summary>
    internal static BusSettings ToDomain(this CanBusEeprom eeprom)
        => new()
        {
            BaudRate = eeprom.BaudRate * 1000,
            Termination = eeprom.CanTermination != 0,
            Acknowledged = eeprom.CanAcknowledgement != 0,
            SupportsFlexibleDatarate = eeprom.SupportsCanFd != 0,
            DataRate = eeprom.FlexibleDataRateBaudRate,
        };

    /// <summary>
    /// Integer division drops remainders, so 83333 is stored as 83 and reads back as 83000. The
    /// data rate is copied without scaling.
    /// </summary>
    internal static CanBusEeprom ToEeprom(this BusSettings domain)
        => new()
        {
            BaudRate = domain.BaudRate / 1000,
            CanAcknowledgement = (byte)(domain.Acknowledged ? 1 : 0),
            CanTermination = (byte)(domain.Termination ? 1 : 0),
            SupportsCanFd = (byte)(domain.SupportsFlexibleDatarate ? 1 : 0),
            FlexibleDataRateBaudRate = domain.DataRate,
        };
}
