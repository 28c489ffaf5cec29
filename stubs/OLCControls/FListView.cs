// Stand-in for OLCControls.FListView of the maker's control library OLCControls (no registry serves it):
// the zone binding dialog uses it as a plain list view.
using System.Windows.Forms;

namespace OLCControls
{
    /// <summary>
    /// Список с колонками.
    /// </summary>
    public class FListView : ListView
    {
    }
}
