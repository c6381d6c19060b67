// Stand-in for the maker's Racelogic.Utilities library: the arguments of a USB device event.
namespace Racelogic.Utilities;

public class USBDeviceEventArgs : EventArgs
{
}
