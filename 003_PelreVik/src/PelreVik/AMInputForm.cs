/*
 * Defines a PHEForm subclass that adds no members beyond its constructor.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;

namespace PelreVik
{
    /// <summary>
    /// AM界面实现
    /// </summary>
    public class AMInputForm : PHEForm
    {
        /// <summary>
        /// Setup comes entirely from the PHEForm parameterless base constructor.
        /// </summary>
        public AMInputForm()
            : base()
        {
        }
    }
}
