// Stand-in for the maker's Racelogic.WPF.Controls.CAN library: the controls' text service. The
// program only registers one; nothing here reads its two switches.
namespace Racelogic.WPF.Controls.CAN.Services;

public class TextService
{
    public TextService(bool first, bool second)
    {
    }
}
