// Stand-in for OLCControls.BitComboItem of the maker's control library OLCControls (no registry serves it):
// the program only names it in a using alias.
namespace OLCControls
{
    /// <summary>
    /// Элемент списка битов.
    /// </summary>
    public class BitComboItem
    {
    }
}
