using System.Xml.Serialization;
using System.Windows.Forms;
using System.IO.Ports;


using ZBUS;

using OLCControls;

namespace PelreVik
{
    public partial class PHNetForm : PHEForm
    {
        #region Перечисления
        private enum ZONE_VIEWS
        {
            /// <summary>
            /// Зоны контроля
            /// </summary>
            CONTROL_ZONES,
            /// <summary>
            /// Зоны активации
            /// </summary>
            ACTIVATIONS_ZONES,
            /// <summary>
            /// Зоны блокировки
            /// </summary>
            BLOCK_ZONES,
        }
        #endregion
    }
}
