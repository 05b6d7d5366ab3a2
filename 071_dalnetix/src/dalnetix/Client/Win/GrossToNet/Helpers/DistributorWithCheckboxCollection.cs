using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using welvolor.Common.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Dao;

namespace Dalnetix.Client.Win.GrossToNet.Helpers
{
    /// <summary> 
    /// Kolekce dostupných distributorů obsahující jejich ID, Naze a příznak zda jsou ve výběru 
    /// </summary>
    public class DistributorWithCheckboxCollection : List<DistributorWithCheckboxViewModel>, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Lists only distributors valid today, including the boundary dates, sorted by name.
        /// </summary>
        public DistributorWithCheckboxCollection()
        {
            var distList = Dalnetix.TOrder.Service.Contract.ET.Distributors.ET.Parent.IsDateValidInclusive(d => DateTime.Today, d => d.ToValidFrom, d => d.ToValidTo).OrderBy(d => d.Name);

            foreach (DistributorDto dist in distList)
            {
                var d = new DistributorWithCheckboxViewModel
                {
                    DistributorId = dist.Id,
                    DistributorName = dist.Name
                };
                // Any change on an item refreshes the summary Text.
                d.PropertyChanged += (sender, args) =>  
                {
                    this.RaisePropertyChanged("Text");
                };
                this.Add(d);
            }
        }

        /// <summary> 
        /// Text shrnující vybrané distributory
        /// </summary>
        public string Text
        {
            get
            {
                // An empty collection shows the empty-brackets string, while a non-empty one with
                // nothing checked yields an empty string.
                if (!this.Any()) return Strings.EmptyBrackets;

                // Names are sorted alphabetically regardless of collection order.
                return string.Join(", ", this.Where(s => s.Checked).Select(s => s.DistributorName).OrderBy(s => s));
            }
        }

        /// <summary>
        /// Nakopírování vstupujícího listu do aktuální kolekce a projevení na GUI
        /// </summary>
        public void Load(IEnumerable<G2NDiscountDistribInstDto> list)
        {
            foreach (var vm in this)
            {
                // A null list clears every checkbox.
                if (list == null)
                {
                    vm.Checked = false;
                }
                else
                {
                    // Checks exactly the distributors present in the input list, regardless of
                    // duplicates.
                    vm.Checked = list.Any(d => d.DistributorId == vm.DistributorId);
                }
            }

            RaisePropertyChanged("Text");
        }

        /// <summary> 
        /// Nakopirovani aktualni kolekce do vstupujiciho listu
        /// </summary>
        public void Update(List<G2NDiscountDistribInstDto> list)
        {
            // napred odstran z listu to, co uz neni vybrane
            list.RemoveAll(i => !this.Any(d => d.Checked && d.DistributorId == i.DistributorId));

            // dale vezmi to, co je checked
            foreach (var dvm in this.Where(y => y.Checked))
            {
                // Existing entries are kept as they are, so any other data on them is preserved;
                // only missing ones are added.
                if (!list.Any(x => x.DistributorId == dvm.DistributorId)) // a jeste toho neni v listu? - pridej
                {
                    list.Add(new G2NDiscountDistribInstDto()
                    {
                        DistributorId = dvm.DistributorId
                    });
                }
            }
        }
        #region Property changed event handling
        /// <summary>  
        /// Property changed event  
        /// </summary>  
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>  
        /// Vyvolání události PropertyChanged
        /// </summary>  
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // Copying to a local keeps a handler removed concurrently from causing a null call.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
  }
