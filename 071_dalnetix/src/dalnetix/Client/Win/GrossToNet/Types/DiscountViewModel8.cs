/*
 * Adds a direct-payout flag and a distributor code to the base discount model, along with rules
 * for which loaded items start checked and calculated defaults for new items. FillViewModel and
 * CreateDto move the flag and code between the DTO and the view model. GetItems builds the sorted
 * item list through GetItem. Import sends the current discount, its items and the file bytes in a
 * background call and hands the result to a callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.Helpers;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
    public class DiscountViewModel8 : DiscountViewModel0
    {
        private bool _KompenzacniOdd;
        private string _KodKompenzacniOdd;

        /// <summary>
        /// Mirrors the DTO's IsDirectPayout. KodKompenzacniOdd is exchanged with the DTO's
        /// DistributorNumber only while this is true.
        /// </summary>
        public bool KompenzacniOdd
        {
            get => _KompenzacniOdd;

            set
            {
                _KompenzacniOdd = value;
                RaisePropertyChanged(nameof(KompenzacniOdd));
            }
        }

        public string KodKompenzacniOdd
        {
            get => _KodKompenzacniOdd;

            set
            {
                _KodKompenzacniOdd = value;
                RaisePropertyChanged(nameof(KodKompenzacniOdd));
            }
        }

        /// <summary>
        /// The tooltip names the columns an import file must contain; the three search profile
        /// filters start cleared.
        /// </summary>
        public DiscountViewModel8()
        {
            Summary = new Q_FIN_BONUS_KOREKCE.SummaryViewModel8();
            IsImportableType = true;
            ImportButtonTooltip = "Soubor musí obsahovat sloupce s názvy 'MIC', 'FB k výplatě'.";
            SearchHoldingProfileId = null;
            SearchChain1ProfileId = null;
            SearchChain2ProfileId = null;
        }

        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            base.FillViewModel(discountDto);

            KompenzacniOdd = discountDto.IsDirectPayout;

            // When the flag is false the code is left alone, so a value from an earlier fill stays
            // in KodKompenzacniOdd.
            if (discountDto.IsDirectPayout)
            {
                KodKompenzacniOdd = discountDto.DistributorNumber;
            }
        }

        public override G2NDiscountDto CreateDto()
        {
            G2NDiscountDto ret = base.CreateDto();

            ret.IsDirectPayout = KompenzacniOdd;
            if (KompenzacniOdd)
            {
                ret.DistributorNumber = KodKompenzacniOdd;
            }

            return ret;
        }

        public override void GetItems(G2NDiscountDto obj)
        {
            ItemsChangeObservableCollection<DiscountItemViewModelBase> items = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();

            if (obj.Items != null)
            {
                // If any item came from an import, each item's Checked follows its own IsImported.
                // Otherwise only a new discount (empty Id) pre-checks items with a positive
                // FinBonusDleSD, and items of a saved discount keep the state GetItem gave them.
                bool isImported = obj.Items.Any(x => x.IsImported == true);

                foreach (var objItem in obj.Items)
                {
                    DiscountItemViewModelBase item = GetItem(objItem);

                    if (isImported == false)
                    {
                        if (obj.Id == Guid.Empty)
                        {
                            if (item.FinBonusDleSD > 0)
                            {
                                item.Checked = true;
                            }
                        }
                    }

                    else
                    {
                        item.Checked = objItem.IsImported;
                    }

                    items.Add(item);
                }
            }
            // A null Items list still yields an empty sorted collection.
            Items = Sort(items);
        }

        internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
        {
            var ret = DiscountItemViewModel8.Create(itemDto);

            // Only new, non-imported items get defaults. Amount is Sales truncated by the cast, so
            // 12.9 becomes 12, and a value outside the int range throws. G2NKorekce is the
            // absolute G2N, so -150 becomes 150.
            if (ret.Id == Guid.Empty && ret.IsImported == false)
            {
                ret.Amount = (int)ret.Sales;

                if (ret.G2N != 0)
                {
                    ret.G2NKorekce = Math.Abs(ret.G2N);
                }
            }

            ret.IsSuperUser = IsSuperUser;
            return ret;
        }

        public override void Import(byte[] data, Action<ImportResultDto> action)
        {
            // The DTO is built before the background work starts, so the import sees the items as
            // they are at the moment of the call.
            var dto = CreateDto();
            dto.Items = Items.Select(x => x.CreateDto()).ToList();

            ImportResultDto ret = null;

            BusyMessage = "Probíhá import dat...";
            // ret is shared by the two delegates: the work delegate fills it, and the completion
            // delegate clears the busy message and passes it to action.
            RunAsync(() =>
            {
                ret = G2NLocal.ImportDiscountItems(dto, data);
            }, () =>
            {
                BusyMessage = "";
                action(ret);
            });
        }

        public override IEnumerable<G2NTemplateDto> Templates
        {
            set
            {
                // Assigning the same collection returns without a notification. Otherwise the
                // first template is picked, but only when none is selected yet.
                if (Templates == value)
                {
                    return;
                }
                base.Templates = value;
                RaisePropertyChanged(nameof(Templates));

                if (SelectedTemplate == null && Templates != null && Templates.Count() > 0)
                {
                    SelectedTemplate = Templates.First();
                }
            }

            get => base.Templates;
        }
    }
}
