/*
 * Declares an empty form type derived from PHEForm with no added behavior.
 */
using System.Windows.Forms;

namespace PelreVik
{
    public class AMOutputForm : PHEForm
    {
        public AMOutputForm()
        {
        }
    }
}
