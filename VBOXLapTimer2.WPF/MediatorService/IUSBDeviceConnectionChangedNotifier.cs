/*
 * Exposes one event, carrying plain EventArgs, for changes in USB device connection.
 */
namespace VBOXLapTimer2.WPF.MediatorService;

public interface IUSBDeviceConnectionChangedNotifier
{
    event EventHandler<EventArgs> USBDeviceConnectionChanged;
}
