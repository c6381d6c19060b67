// Stand-in for Actipro's shared library: the window's title bar panel; empty here, as the window
// keeps the system title bar.
namespace ActiproSoftware.Windows.Controls.Primitives;

public class WindowChromeTitleBarPanel : System.Windows.Controls.StackPanel;
