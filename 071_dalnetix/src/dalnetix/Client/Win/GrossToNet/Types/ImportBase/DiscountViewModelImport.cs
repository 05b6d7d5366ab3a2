/*
 * Holds the editable state of an imported discount and links it to a parent discount.
 * FillViewModel loads the DTO and fetches the referenced parent detail. On its first call it
 * subscribes to its own PropertyChanged, so edits to Date, ValidFrom or ValidTo reload the
 * candidate parents for the current TypeKey. Setting Parent starts a background fetch of the
 * parent's gross-to-net value, and CreateDto writes the parent id back into the DTO. The indexer
 * checks that a parent is chosen and that items exist; Import sends the discount to a local
 * service, and GenerateExcel downloads its items as a spreadsheet.
 */
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Contract.ET;
using Infragistics.Controls.Editors;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using TelsaVio.Client.Win.Base.Services;

namespace Dalnetix.Client.Win.GrossToNet.Types.ImportBase
{
    public class DiscountViewModelImport : DiscountViewModelBase
    {
        private static readonly ILogger Log = global::Serilog.Log.ForContext<DiscountViewModelImport>();

        /// <summary>
        /// Backing field for Parent; derived view models can read it without raising change
        /// notifications.
        /// </summary>
        protected G2NDiscountDto _parent;

        /// <summary>
        /// Guards the one-time event subscription and the initial parent load in FillViewModel, so
        /// refilling the view model does not attach the handler twice.
        /// </summary>
        protected bool _firstInit = true;
        private bool _isNew = true;
        /// <summary>
        /// Written only from the background work started by the Parent setter; its own setter
        /// raises nothing, so the completion delegate raises ParentG2N instead.
        /// </summary>
        private decimal _ParentG2N;

        public bool IsNew
        {
            get { return _isNew; }
            set
            {
                _isNew = value;
                RaisePropertyChanged("IsNew");
            }
        }

        /// <summary>
        /// Supplies the import-specific item view model for each item DTO.
        /// </summary>
        internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto) => DiscountItemViewModelImport.Create(itemDto);

        public virtual List<G2NDiscountDto> ImportedDiscounts { get; set; } = new List<G2NDiscountDto>();

        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            base.FillViewModel(discountDto);
            EditHeader = false;
            // A DTO whose Id is Guid.Empty has not been saved, so it counts as new.
            IsNew = discountDto.Id == Guid.Empty;

            // The parent detail is fetched synchronously on every fill; a DTO without a parent
            // leaves the current Parent untouched.
            if (discountDto.ParentDiscount.HasValue)
                Parent = ServerProxy.Instance.GetDetail(discountDto.ParentDiscount.Value, false, false, true);

            // An unset date (DateTime.MinValue) becomes today, which also feeds the single-date
            // filter of LoadParentsAsync.
            if (Date == default(DateTime))
                Date = DateTime.Today;

            if (_firstInit)
            {
                // Attached before the initial load so that later date edits refresh the candidate
                // list.
                PropertyChanged += DiscountViewModelImport_PropertyChanged;
                LoadParentsAsync();
                _firstInit = false;
            }
        }

        /// <summary>
        /// Only the three date properties take part in the parent query, so any other property
        /// change is ignored.
        /// </summary>
        protected void DiscountViewModelImport_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Date":
                case "ValidFrom":
                case "ValidTo":
                    LoadParentsAsync();
                    break;
            }
        }

        public override G2NDiscountDto CreateDto()
        {
            var ret = base.CreateDto();
            // ParentDiscount is only overwritten when a parent is selected.
            if (Parent != null)
                ret.ParentDiscount = Parent.Id;
            return ret;
        }

        /// <summary>
        /// Passes RunAsync a work delegate that queries the candidate parents and a second delegate
        /// that publishes them and restores the selection.
        /// </summary>
        protected void LoadParentsAsync()
        {
            RunAsync(() =>
            {
                List<Guid> g2nDramerexTypeIdsFilter;
                DateTime? dateFrom;
                DateTime? dateTo;
                // Each TypeKey picks the parent discount types and the date window: correction
                // keys use the single Date, evaluation and bonus keys the ValidFrom to ValidTo
                // range, U_VYHODNOC_ZAVOZ passes no dates, and S_CORRECT_LEK passes a null type
                // list. Any other key returns early and leaves PossibleParents unchanged.
                switch (TypeKey)
                {
                    case "S_CORRECT_LEK": g2nDramerexTypeIdsFilter = null; dateTo = dateFrom = Date.ToUtcDate(); break;
                    case "T_CORRECT_RET": g2nDramerexTypeIdsFilter = new List<Guid> { G2NDiscountTypes.ET["G_SELLIN_BEZ_PODM"].Id, G2NDiscountTypes.ET["K_SELLIN_OBRAT_LEK"].Id, G2NDiscountTypes.ET["L_SELLIN_OBRAT_RET"].Id, G2NDiscountTypes.ET["M_MRKTSHARE_SELLIN"].Id, G2NDiscountTypes.ET["N_SELLOUT_BEZ_PODM"].Id, G2NDiscountTypes.ET["O_SELLOUT_OBRAT_LEK"].Id, G2NDiscountTypes.ET["P_SELLOUT_OBRAT_RET"].Id, G2NDiscountTypes.ET["R_MRKTSHARE_SELLOUT"].Id }; dateTo = dateFrom = Date.ToUtcDate(); break;
                    case "U_VYHODNOC_ZAVOZ": g2nDramerexTypeIdsFilter = new List<Guid> { G2NDiscountTypes.ET["H_ZAVOZ_BEZ_PODM"].Id, G2NDiscountTypes.ET["I_ZAVOZ_OBRAT_LEK"].Id, G2NDiscountTypes.ET["J_ZAVOZ_OBRAT_RET"].Id }; dateTo = dateFrom = null; break;
                    case "V_VYHODNOC_SELLOUT": g2nDramerexTypeIdsFilter = new List<Guid> { G2NDiscountTypes.ET["N_SELLOUT_BEZ_PODM"].Id, G2NDiscountTypes.ET["O_SELLOUT_OBRAT_LEK"].Id, G2NDiscountTypes.ET["P_SELLOUT_OBRAT_RET"].Id }; dateFrom  = ValidFrom.ToUtcDate(); dateTo = ValidTo.ToUtcDate(); break;
                    case "X_VYHODNOC_MS_SIN": g2nDramerexTypeIdsFilter = new List<Guid> { G2NDiscountTypes.ET["M_MRKTSHARE_SELLIN"].Id }; dateFrom  = ValidFrom.ToUtcDate(); dateTo = ValidTo.ToUtcDate(); break;
                    case "Y_VYHODNOC_MS_SOUT": g2nDramerexTypeIdsFilter = new List<Guid> { G2NDiscountTypes.ET["R_MRKTSHARE_SELLOUT"].Id }; dateFrom  = ValidFrom.ToUtcDate(); dateTo = ValidTo.ToUtcDate(); break;
                    case "Q_FIN_BONUS_KOREKCE": g2nDramerexTypeIdsFilter = new List<Guid> { G2NDiscountTypes.ET["D_FIN_BONUS"].Id }; dateFrom  = ValidFrom.ToUtcDate(); dateTo = ValidTo.ToUtcDate(); break;
                    default: return;
                }
                var ret = ServerProxy.Instance.GetPossibleParents(dateFrom, dateTo, g2nDramerexTypeIdsFilter);
                // Newest first: sorted by discount Date, then by ValidFrom, both descending.
                PossibleParents = ret.OrderByDescending(pp => pp.Discount.Date).ThenByDescending(pp => pp.Discount.ValidFrom).ToList();
            }, () =>
            {
                // The current parent is captured before notifying and reassigned only if it is
                // among the new candidates; since the setter ignores the same reference, this
                // matters only if Parent changed in between.
                var parent = Parent;
                RaisePropertyChanged("PossibleParents");

                if (parent != null && PossibleParents != null && PossibleParents.Any(x => x.Discount.Id == parent.Id))
                    Parent = parent;
                // Raised last so the displayed entry can switch to the matching candidate object.
                RaisePropertyChanged("ParentKvp");
            });
        }

        public List<PossibleParentDto> PossibleParents { get; private set; }

        /// <summary>
        /// Adapts Parent for the combo box: an empty DTO when nothing is selected, the matching
        /// candidate when the list holds one, otherwise a caption built from the parent's decisive
        /// date, type name and number.
        /// </summary>
        public PossibleParentDto ParentKvp
        {
            get
            {
                if (Parent == null)
                    return new PossibleParentDto();
                if (PossibleParents != null)
                {
                    var ret = PossibleParents.Find(p => p.Discount.Id == Parent.Id);
                    if (ret != null)
                        return ret;
                }
                return new PossibleParentDto() { Discount = Parent, Caption = $"{Parent.RozhodneDatum:d}: {Parent.Type.Name} ({Parent.Number})" };
            }
            set
            {
                // Assigning null clears Parent.
                Parent = value?.Discount;
            }
        }
        public virtual G2NDiscountDto Parent
        {
            get { return _parent; }
            set
            {
                // The reference check stops repeated notifications and server fetches when the
                // same object is assigned again.
                if (_parent == value)
                    return;
                _parent = value;
                RaisePropertyChanged("Parent");
                RaisePropertyChanged("ParentKvp");

                // Clearing the parent does not reset ParentG2N, so the old value stays until
                // another parent is chosen.
                if (value != null)
                    RunAsync(() => { ParentG2N = ServerProxy.Instance.GetGrossToNet(Parent.Id); }, () => RaisePropertyChanged("ParentG2N"));
            }
        }


        public decimal ParentG2N
        {
            get { return _ParentG2N; }
            set { _ParentG2N = value; }
        }


        /// <summary>
        /// Names the columns that the indexer below validates.
        /// </summary>
        protected override IEnumerable<string> ValidatedColums
        {
            get { return new string[] { "Parent", "Items" }; }
        }

        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Items":
                        // An empty or missing item list is an error unless DontDeleteMissingItems
                        // is set.
                        if (Items == null || !Items.Any())
                            if (!DontDeleteMissingItems)
                                return "Sleva musí mít aspoň jednu položku.";
                        break;

                    case "Parent":
                        if (Parent == null)
                            return "Je třeba vybrat návaznou položku."; 
                        break;
                }
                return string.Empty;
            }
        }


        public async Task GenerateExcel()
        {
            BusyMessage = "Generuji excel pro stažení, čekejte prosím...";
            // The file is named after the discount Number in the temp folder, so exporting the
            // same discount again overwrites the earlier file.
            var filePath = Path.Combine(Path.GetTempPath(), Number + ".xlsx");
            try
            {
                var proxy = await Welvolor.Dalnetix.Common.MobileProxy.Create();
                await proxy.DownloadData("GrossToNet/ExportDiscountItems", new PRIVONOR.Core.Query.IdQuery(Id), filePath);

                ShellHelper.OpenFile(filePath);
            }
            catch (Exception ex)
            {
                // A failure in creating the proxy, downloading or opening the file is logged and
                // shown in a message box; finally clears the busy message in every case.
                Log.Error(ex, "Unable to download Excel file");
                AppMessageBox.Show("Soubor se nepodařilo stáhnout", "Dalnetix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                BusyMessage = "";
            }
        }

        /// <summary>
        /// Builds the DTO from the current state before the work starts, sends it with the raw file
        /// bytes to the local G2N service, and in the completion delegate clears the busy message
        /// and hands the result to action.
        /// </summary>
        internal void Import(byte[] data, Action<ImportResultDto> action)
        {
            var service = Locator.Get<IG2NLocal>("G2NLocal");
            var dto = CreateDto();
            ImportResultDto importResult = null;
            BusyMessage = "Probíhá import dat...";
            RunAsync(() => importResult = service.ImportDiscountItems(dto, data), () =>
            {
                BusyMessage = "";
                action(importResult);
            });
        }
    }
}
