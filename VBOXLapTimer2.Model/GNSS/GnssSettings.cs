namespace VBOXLapTimer2.Model.GNSS;

public class GnssSettings
{
    /// <summary>
    /// The offset of local time from UTC; zero (UTC) by default.
    /// </summary>
    public TimeSpan LocalTimeOffset { get; set; }
}
