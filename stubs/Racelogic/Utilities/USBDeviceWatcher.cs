// Stand-in for the maker's Racelogic.Utilities library: the USB device watcher. No device access here, so it
// never raises its events by itself.
namespace Racelogic.Utilities;

public class USBDeviceWatcher
{
    public event EventHandler<USBDeviceEventArgs> DeviceInserted
    {
        add { }
        remove { }
    }

    public event EventHandler<USBDeviceEventArgs> DeviceRemoved
    {
        add { }
        remove { }
    }
}
