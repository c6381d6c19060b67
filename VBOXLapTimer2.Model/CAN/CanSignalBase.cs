/*
 * Descriptive fields shared by CAN signals; all are fixed at construction except IsMultiplexor.
 */
namespace VBOXLapTimer2.Model.CAN;

public abstract class CanSignalBase : ICanSignal
{
    protected CanSignalBase(string name, string group, string units, string source, bool isMultiplexor, bool arePropertiesProtected)
    {
        this.Name = name;
        this.Group = group;
        this.Units = units;
        this.Source = source;
        this.IsMultiplexor = isMultiplexor;
        this.ArePropertiesProtected = arePropertiesProtected;
    }

    public string Name { get; }

    public string Group { get; }

    public string Units { get; }

    public string Source { get; }

    /// <summary>
    /// The only mutable member: a signal's multiplexor role can change after it is built, but its
    /// name, group, units, source and protection cannot.
    /// </summary>
    public bool IsMultiplexor { get; set; }

    public bool ArePropertiesProtected { get; }
}
