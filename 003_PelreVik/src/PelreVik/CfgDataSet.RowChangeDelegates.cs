/*
 * Declares, inside the partial typed data set, one handler delegate per table for row-change
 * notifications: four zeus_ tables and two zones_ tables. Each handler receives that table's own
 * row-change event type rather than a generic argument.
 */
namespace PelreVik {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class CfgDataSet : global::System.Data.DataSet {
        
        /// <summary>
        /// All six delegates share the (object sender, table-specific event) shape and differ only
        /// in the event argument type, so a handler written for one table cannot be attached where
        /// another table's handler is required.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void zeus_cbRowChangeEventHandler(object sender, zeus_cbRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void zeus_kloRowChangeEventHandler(object sender, zeus_kloRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void zeus_loopRowChangeEventHandler(object sender, zeus_loopRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void zeus_relaysRowChangeEventHandler(object sender, zeus_relaysRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void zones_fRowChangeEventHandler(object sender, zones_fRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void zones_gRowChangeEventHandler(object sender, zones_gRowChangeEvent e);
    }
}
