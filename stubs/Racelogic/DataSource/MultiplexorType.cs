// Stand-in for the maker's Racelogic.DataSource library: the multiplexor type of a CAN signal, also
// used to name which selection limit (channels or multiplexors) a message speaks of.
namespace Racelogic.DataSource;

public enum MultiplexorType
{
    None,
    Standard,
    Extended,
    Multiplexor,
    MultiplexedSignal,
    Value,
    Channel,
}
