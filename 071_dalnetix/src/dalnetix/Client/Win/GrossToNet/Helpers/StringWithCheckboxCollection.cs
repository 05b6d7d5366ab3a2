/*
 * Holds checkable string view models, built from the given strings in ascending order, and shows
 * the checked names as one comma-separated Text. Any item change, and every Load, raises
 * PropertyChanged for Text so bound views refresh. Load replaces the whole checked state, while
 * the SelectedItems setter only adds checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using dalnetix.Client.Win.SharedStrings.Resources;
using System.ComponentModel;

namespace Dalnetix.Client.Win.GrossToNet.Helpers
{
    public class StringWithCheckboxCollection : List<StringWithCheckboxViewModel>, INotifyPropertyChanged
    {
        public StringWithCheckboxCollection(List<string> valueList)
        {
            // A null valueList throws. Duplicate strings become separate entries.
            foreach (var s in valueList.OrderBy(d => d))
            {
                var model = new StringWithCheckboxViewModel()
                {
                    DisplayName = s,
                };
                // Fires on any property change of an item, not just Checked, and stays subscribed
                // for the item's lifetime.
                model.PropertyChanged += (sender, args) =>
                {
                    RaisePropertyChanged("Text");
                };
                Add(model);
            }
        }

        public string Text
        {
            get
            {
                // Only a collection with no items gives EmptyBrackets; items with none checked
                // give an empty string.
                if (this.Any() == false)
                {
                    return Strings.EmptyBrackets;
                }
                // Example: items "b" and "a" both checked give "a, b".
                return 
                    string.Join(", ", 
                            this.Where(s => s.Checked).Select(s => s.DisplayName).OrderBy(s => s)
                        );
            }
        }

        //load values
        public void Load(IEnumerable<string> list)
        {
            foreach(var vm in this)
            {
                if(list == null)
                {
                    vm.Checked = false;
                }
                else
                {
                    // Matching uses exact, case-sensitive string equality.
                    vm.Checked = list.Any(d => d == vm.DisplayName);
                }
            }
            // Raised once more after the loop, even when no item changed.
            RaisePropertyChanged("Text");
        }

        public IEnumerable<string> SelectedItems
        {
            get
            {
                return
                    this.Where(x => x.Checked).Select(x => x.DisplayName);
            }
            // Never unchecks: with "a" checked, setting {"b"} leaves both checked. Use Load to
            // replace the selection. A null value throws.
            set
            {
                foreach(var vm in this)
                {
                    if(value.Contains(vm.DisplayName))
                    {
                        vm.Checked = true;
                    }
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // The local copy keeps a handler removed on another thread from leaving a null
            // delegate between the check and the call.
            var t = PropertyChanged;
            if (t != null)
            {
                t(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
