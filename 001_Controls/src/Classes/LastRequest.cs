/*
 * Records the device type, command code and device address of one request.
 */
using Fenralin.KAUConfig.Controls.Enums;
using UniLib.Enums;

namespace Fenralin.KAUConfig.Controls.Classes {
    public class LastRequest {
        public EAUType DevType { get; set; }
        public EAUCommand Code { get; set; }
        public byte DevAddress { get; set; }
    }
}
