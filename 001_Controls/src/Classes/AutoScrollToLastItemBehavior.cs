/*
 * Attached to a ListBox, this behavior watches the collection behind its items. Whenever an item
 * is added, it scrolls the list so the last item is visible, but only while the SlideEvents
 * setting is on. It subscribes in OnAttached and unsubscribes the same handler from the same
 * source in OnDetaching, so removing the behavior also drops the handler.
 */
using System.Collections.Specialized;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Fenralin.KAUConfig.Controls.Classes {
    public class AutoScrollToLastItemBehavior : Behavior<ListBox> {
        protected override void OnAttached() {
            base.OnAttached();
            // The source is captured once at attach time, so a later change of ItemsSource is not
            // followed. A source without change notifications gets no handler at all.
            var _data = AssociatedObject.Items.SourceCollection as INotifyCollectionChanged;
            if(_data != null) { _data.CollectionChanged += collection_CollectionChanged; }
        }
        protected override void OnDetaching() {
            base.OnDetaching();
            var _data = AssociatedObject.Items.SourceCollection as INotifyCollectionChanged;
            if(_data != null) { _data.CollectionChanged -= collection_CollectionChanged; }
        }
        private void collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            if(e.Action == NotifyCollectionChangedAction.Add) { ScrollToLastItem(); }
        }
        private void ScrollToLastItem() {
            // The setting is read on every add, so switching it takes effect on the next added
            // item.
            if(!Config.Instance().SlideEvents) { return; }
            int _indexToNavigateTo = AssociatedObject.Items.Count;
            if(_indexToNavigateTo <= 0) { return; }
            var _item = AssociatedObject.Items[_indexToNavigateTo - 1];
            AssociatedObject.ScrollIntoView(_item);
        }
    }
}
