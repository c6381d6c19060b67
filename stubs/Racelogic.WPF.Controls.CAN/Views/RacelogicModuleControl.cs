// Stand-in for the maker's Racelogic.WPF.Controls.CAN library: the CAN module picker; its view
// model offers nothing here, so the control is empty.
namespace Racelogic.WPF.Controls.CAN.Controls.Module;

public class RacelogicModuleControl : System.Windows.Controls.UserControl;
