namespace VBOXLapTimer2.WPF.ExtensionMethods;

using Racelogic.DataSource.CanFd;
using Racelogic.WPF.Controls.CAN.Controls.SignalSelection;
using VBOXLapTimer2.Model.CAN;

/// <summary>
/// Converts between the CAN controls' selected signals and the domain's signals, keeping every
/// field the settings file stores.
/// </summary>
internal static class SignalExtensions
{
    public static ICanSignal ToICanSignal(this SelectedSignalViewModel selected)
    {
        var s = selected.SourceSignal;
        var flags = (s.IsSigned ? UnencryptedSignalFlags.Signed : 0)
                    | (s.IsBigEndian ? UnencryptedSignalFlags.BigEndian : 0)
                    | (s.IsFloat ? UnencryptedSignalFlags.Float : 0);
        return new UnencryptedCanSignal(
            flags, s.Dlc, s.Length, s.Id, s.StartBit, s.MultiplexorType, s.MultiplexorValue, s.Factor, s.Offset, s.Maximum, s.Minimum,
            s.Name, s.Group, s.Units, selected.Source, selected.IsMultiplexor, s.ArePropertiesProtected, s.IsIdExtended);
    }

    /// <summary>
    /// Null for a signal whose frame layout is unknown. The file keeps no tree path, so the
    /// signal comes back with none.
    /// </summary>
    public static SelectedSignalViewModel? ToSelectedSignalViewModel(this ICanSignal signal) =>
        signal is IUnencryptedCanSignal s
            ? new(
                new CanFdFullSignal
                {
                    Name = s.Name, Group = s.Group, Units = s.Units, Id = s.ID, IsIdExtended = s.IsIdExtended, Dlc = s.DLC,
                    StartBit = s.StartBit, Length = s.Length, IsSigned = s.Flags.HasFlag(UnencryptedSignalFlags.Signed),
                    IsBigEndian = s.Flags.HasFlag(UnencryptedSignalFlags.BigEndian), IsFloat = s.Flags.HasFlag(UnencryptedSignalFlags.Float),
                    Factor = s.Factor, Offset = s.Offset, Minimum = s.Minimum, Maximum = s.Maximum,
                    MultiplexorType = s.MultiplexorType, MultiplexorValue = s.MultiplexorValue, ArePropertiesProtected = s.ArePropertiesProtected,
                },
                s.Source,
                [],
                s.IsMultiplexor)
            : null;
}
