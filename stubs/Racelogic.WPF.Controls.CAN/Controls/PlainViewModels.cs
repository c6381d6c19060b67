// Stand-in for the maker's Racelogic.WPF.Controls.CAN library: view models of controls the program
// registers but does not drive (time zone, CAN module).
namespace Racelogic.WPF.Controls.CAN.Controls;

public class TimeZoneControlViewModel;

public class ModuleControlViewModel;
