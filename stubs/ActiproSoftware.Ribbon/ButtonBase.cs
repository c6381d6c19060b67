// Stand-in for Actipro's ribbon library: the base of the ribbon's buttons, a toggle button that
// runs its command on a click and shows IsChecked only as its binding sets it.
namespace ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

public abstract class ButtonBase : System.Windows.Controls.Primitives.ToggleButton
{
    public string Label
    {
        get => (string)Content;
        set => Content = value;
    }

    protected override void OnToggle()
    {
    }
}
