/*
 * BindingList with one extra event, raised only when a caller invokes OnEntityChanged. The event
 * carries the affected item and whether it was changed, added or deleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Welvolor.Common.Utils {
    public class EnhancedBindingList<T> : BindingList<T> {

        public event EntityChangedEventHandler OnEntityChangedMessageHandler;
        public void OnEntityChanged(object sender, EntityChangedEventArgs e) {
            // A null sender is replaced by the list itself, so handlers always receive a non-null
            // sender. With no subscribers the call does nothing.
            if(OnEntityChangedMessageHandler != null)
                OnEntityChangedMessageHandler(sender != null ? sender : this, e);
        }

        #region "ctr"
        public EnhancedBindingList(IList<T> list) : base(list) { }
        public EnhancedBindingList() : base() { }
        #endregion

        public delegate void EntityChangedEventHandler(object sender, EntityChangedEventArgs e);
        public class EntityChangedEventArgs : EventArgs {

            #region "properties"
            public EntityActions Action { get; set; }
            public T Entity { get; set; }
            #endregion

            #region "ctr"
            public EntityChangedEventArgs(EntityActions a, T e) { Action = a; Entity = e; }
            #endregion

        }
        public enum EntityActions : int { EntityChanged = 0, EntityAdded = 1, EntityDeleted = 2 }
        
    }
}
