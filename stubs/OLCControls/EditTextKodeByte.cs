// Stand-in for OLCControls.EditTextKodeByte of the maker's control library OLCControls (no registry serves it):
// the program uses it as a plain text box (Text, MaxLength, ReadOnly, TextChanged, KeyPress...).
using System.Windows.Forms;

namespace OLCControls
{
    /// <summary>
    /// Поле ввода текста и кодов.
    /// </summary>
    public class EditTextKodeByte : TextBox
    {
    }
}
