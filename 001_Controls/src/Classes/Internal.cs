/*
 * Process-wide shared state: a single DB instance and an observable list of Device objects that
 * bindings can watch.
 */
using System.Collections.ObjectModel;
using Fenralin.KAUConfig.Controls.Classes.Structure;

namespace Fenralin.KAUConfig.Controls.Classes {
    public static class Internal {
        public static readonly DB DBAU = new DB();
        public static readonly ObservableCollection<Device> NewDevices = new ObservableCollection<Device>();
    }
}
