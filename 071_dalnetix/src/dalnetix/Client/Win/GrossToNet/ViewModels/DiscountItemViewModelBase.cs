/*
 * Serves as the base item view model for one product line of a discount, holding product, price,
 * sales and bonus figures. Many virtual members here return zero or discard assigned values, and
 * derived view models can override them. Change notifications stay suppressed from construction
 * until IsInitialized is called, so the owner fills the properties first and then calls it.
 * RefreshItem recalculates one line in three steps: the parent DiscountViewModel builds a dto, the
 * server populates it, and this item is swapped in the parent's Items for one built from the
 * matching result item. Starting a refresh cancels one still running.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using ReactiveUI;
using SharedStrings = dalnetix.Client.Win.SharedStrings;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels
{
    public class DiscountItemViewModelBase : BaseViewModel
    {

        /// <summary>
        /// Held from the constructor until IsInitialized disposes it; while it is held, change
        /// notifications are suppressed.
        /// </summary>
        private readonly IDisposable _beingInitialized;
        /// <summary>
        /// Resolved through the service locator on first use and then shared by every instance;
        /// InstitutionName reads it.
        /// </summary>
        private static readonly Lazy<IG2NLocal> G2NLocal = new Lazy<IG2NLocal>(() => ServiceLocator.Locator.Get<IG2NLocal>("G2NLocal"));
        private readonly ReactiveCommand<Unit, Unit> _refreshCommand;

        public DiscountItemViewModelBase()
        {
            _beingInitialized = SuppressChangeNotifications();
            // _refreshCancel is already set here, because field initializers run before the
            // constructor body. StartAsync passes RefreshItem a token that is cancelled when its
            // subscription is disposed. TakeUntil disposes that subscription as soon as
            // _refreshCancel emits, so each emission cancels a running refresh.
            _refreshCommand = ReactiveCommand.CreateFromObservable(() =>
                Observable.StartAsync(RefreshItem)
                    .TakeUntil(_refreshCancel));
        }
        /// <summary>
        /// Call this once the owner has finished setting properties; until then, no property change
        /// notifications are raised.
        /// </summary>
        public void IsInitialized()
        {
            _beingInitialized.Dispose();
        }
        public Guid Id { get; set; }
        public string Sukl { get; set; }

        public string ProductSap { get; set; }
        public string ProductExtIdno2 { get; set; }
        public string ProductSUKL { get; set; }
        public string ProductName { get; set; }
        public decimal ProductPrice { get; set; }

        public Guid ProductId { get; set; }

        public string Note { get; set; }

        public Guid? DistributorId { get; set; }
        public string DistributorName { get; set; }

        public string DistributorInstitutionCode { get; set; }
        public decimal MarketShare { get; set; }

        /// <summary>
        /// FinBonus, OriginalFinBonus and BonusPriDoplatku store values without raising
        /// notifications, unlike BonusAbsolut.
        /// </summary>
        public virtual decimal FinBonus
        {
            get => _FinBonus;
            set => _FinBonus = value;
        }
        public virtual decimal FinBonusDleSD { get; set; }
        public virtual decimal OriginalFinBonus
        {
            get => _OriginalFinBonus;
            set => _OriginalFinBonus = value;
        }

        public virtual decimal BonusAbsolut
        {
            get => _BonusAbsolut;
            set
            {
                _BonusAbsolut = value;
                RaisePropertyChanged();
            }
        }

        private readonly Subject<Unit> _refreshCancel = new Subject<Unit>();

        /// <summary>
        /// RefreshItem locks on this parent and uses it to build the dto and to replace this item,
        /// so it must be set before a refresh runs.
        /// </summary>
        internal DiscountViewModelBase DiscountViewModel { get; set; }
        /// <summary>
        /// True only while the parent's CreateDto runs inside RefreshItem, and reset even if that
        /// call throws.
        /// </summary>
        public bool RecalcRequested { get; private set; }

        public virtual decimal LoweredPrice
        {
            get => _loweredPrice;
            set
            {
                if (value == _loweredPrice)
                    return;

                _loweredPrice = value;
                RaisePropertyChanged();
            }
        }

        public virtual decimal RealPrice { get; set; }

        /// <summary>
        /// Each read calls the local service and looks the code up at the current time. The result
        /// is empty when the code is empty or DistributorId is null, and a placeholder containing
        /// the code when no match is found. A match's Institution is read without a null check.
        /// </summary>
        public string InstitutionName
        {
            get
            {
                if (!string.IsNullOrEmpty(DistributorInstitutionCode))
                    if (DistributorId.HasValue)
                    {
                        var distInstCode = G2NLocal.Value.GetDistributorInstitutionCode(DistributorId.Value,
                            DistributorInstitutionCode, DateTime.Now);

                        return distInstCode != null
                            ? distInstCode.Institution.Name
                            : "[Neznámá instituce '" + DistributorInstitutionCode + "']";
                    }

                return string.Empty;
            }
        }

        private int _amount;
        public virtual int Amount
        {
            get => _amount;
            set
            {
                if (_amount == value)
                    return;

                _amount = value;
                RaisePropertyChanged();
            }
        }

        private int _estimatedAmount;
        public virtual int EstimatedAmount
        {
            get => _estimatedAmount;
            set
            {
                if (_estimatedAmount == value)
                    return;

                _estimatedAmount = value;
                RaisePropertyChanged();
            }
        }

        public virtual decimal LoweredPricePercentage { get; set; }

        public decimal Sales30Days { get; set; }
        public decimal Sales90Days { get; set; }
        public decimal Sales180Days { get; set; }
        public decimal CostPrice { get; set; }
        public decimal CostPriceAuction { get; set; }
        public decimal MtpPrice { get; set; }
        public virtual decimal CostPriceMargin { get; set; }

        public decimal MinPrice { get; set; }
        public decimal MaxPrice { get; set; }
        public decimal AvgPrice { get; set; }

        private bool _isSuperUser;

        private bool _isEditable;
        public virtual bool IsEditable
        {
            get => _isEditable;
            set => this.RaiseAndSetIfChanged(ref _isEditable, value);
        }

        public virtual bool IsSuperUser
        {
            get => _isSuperUser;
            set
            {
                if (_isSuperUser == value) return;

                _isSuperUser = value;
                RaisePropertyChanged();
            }
        }

        private bool _checked;

        public virtual bool Checked
        {
            get => _checked;
            set
            {
                _checked = value;
                // A notification is raised on every assignment, even when the value is unchanged.
                UiRaisePropertyChanged();
            }
        }

        private DateTime? _validFrom;

        public virtual DateTime? ValidFrom
        {
            get => _validFrom;
            set => this.RaiseAndSetIfChanged(ref _validFrom, value);
        }

        private DateTime? _validTo;
        private decimal _FinBonus;
        private decimal _OriginalFinBonus;
        private decimal _BonusAbsolut;
        /// <summary>
        /// Being protected, this field can be set directly by derived classes, which bypasses the
        /// notifying setter.
        /// </summary>
        protected decimal _loweredPrice;
        private decimal _BonusPriDoplatku;

        public virtual DateTime? ValidTo
        {
            get => _validTo;
            set => this.RaiseAndSetIfChanged(ref _validTo, value);
        }

        public string MoleculeName { get; set; }

        /// <summary>
        /// The base returns null; because the method is virtual, derived classes can supply a real
        /// dto.
        /// </summary>
        public virtual G2NDiscountItemDto CreateDto()
        {
            return null;
        }

        public virtual G2NDiscountItemDto NewProduct(G2NDiscountItemDto item)
        {
            return null;
        }

        public virtual decimal ExistujiciGlobalneSnizenaCena { get; set; }
        public virtual decimal MaxBonusWithMinimalMargin1 { get; set; }

        public virtual decimal MaxBonusWithMinimalMargin2 { get; set; }

        public virtual decimal MaxBonus1_Calculated { get; set; }

        public virtual decimal MaxBonus2_Calculated { get; set; }

        public virtual decimal MarginAfterBonusApplied { get; set; }

        public decimal CenaTypuDoplatek { get; set; }

        public decimal CenaTypuUhrada { get; set; }

        public virtual decimal DoplatekNadUhradu { get; set; }

        public virtual decimal BonusPriDoplatku
        {
            get => _BonusPriDoplatku;
            set => _BonusPriDoplatku = value;
        }

        public virtual decimal MaxBonus1 { get; set; }

        public virtual decimal MinMargin1 { get; set; }

        public virtual decimal MaxBonus2 { get; set; }

        public virtual decimal MinMargin2 { get; set; }

        public virtual decimal? ProductVAT { get; set; }
        /// <summary>
        /// In the base class these figures read as 0, and the empty setters below discard anything
        /// assigned, so a base instance reads back 0.
        /// </summary>
        public virtual decimal TurnoverPrice => 0;

        public virtual decimal TurnoverNet => 0;
        public virtual decimal TurnoverG2N => 0;
        public virtual decimal NovyGross => 0;
        public virtual decimal Gross { get; set; }
        public virtual decimal StavajiciGross => 0;
        public virtual decimal NovyNet => 0;
        public virtual decimal Korekce => 0;
        public virtual decimal G2N
        {
            get => 0;
            set
            {
            }
        }
        public virtual decimal G2N_PreviousYear
        {
            get => 0;
            set
            {
            }
        }
        public virtual decimal GrossPreviousYear
        {
            get => 0;
            set
            {
            }
        }
        public virtual decimal G2NKorekce
        {
            get => 0;
            set
            {
            }
        }
        public virtual decimal Sales { get; set; }
        public virtual decimal CVpoFB
        {
            get => 0;
            set
            {
            }
        }

        public virtual string PriceGroup => "0";

        public virtual decimal ObratNet => 0;

        public virtual decimal ObratFb => 0;

        public virtual decimal ObratCV => 0;

        public virtual decimal ExistujiciSnizenaCena { get; set; }

        public virtual decimal ExistujiciFinancniBonus { get; set; }

        public virtual decimal EfektivniCena { get; set; }

        public virtual bool IsTenderApplicable { get; set; }

        public virtual string ConcurencyName { get; set; }

        public virtual decimal ConcurencyPrice { get; set; }

        public virtual decimal AuctionPrice { get; set; }

        public virtual decimal AuctionPriceMargin { get; set; }

        public void RefreshItem()
        {
            // Emitting first cancels any refresh already running, so only the newest request can
            // replace the item.
            _refreshCancel.OnNext(Unit.Default);
            _refreshCommand.Execute().Subscribe();
        }

        private async Task RefreshItem(CancellationToken cancellationToken)
        {
            var id = Guid.Empty;
            G2NDiscountDto dto;

            lock (DiscountViewModel)
            {
                // An unsaved item gets a temporary id so it can be found in the server's result.
                // For example, with Id empty, id becomes a new guid g, the finally block resets Id
                // to empty, and id keeps g. With Id set to X, id stays empty here and the finally
                // block sets it to X.
                if (Id == Guid.Empty)
                    Id = id = Guid.NewGuid();

                RecalcRequested = true;

                try
                {
                    dto = DiscountViewModel.CreateDto();
                }
                finally
                {
                    RecalcRequested = false;

                    if (id != Guid.Empty)
                        Id = Guid.Empty;
                    else
                        id = Id;
                }
            }

            // Stops here if a newer refresh has already cancelled this one.
            cancellationToken.ThrowIfCancellationRequested();

            dto = await ServerProxy.Instance.PopulateDetail(dto, cancellationToken);

            // A null dto, or no item with the matching id, leaves the list unchanged.
            var item = dto?.Items.FirstOrDefault(i => i.Id == id);

            if (item != null)
            {
                // The item may have left the parent's list during the server call; an index of -1
                // skips the swap.
                var index = DiscountViewModel.Items.IndexOf(this);

                if (index >= 0)
                {
                    var newItem = DiscountViewModel.GetItem(item);
                    newItem.IsEditable = this.IsEditable;
                    newItem.DiscountViewModel = DiscountViewModel;

                    // Checked again after the new item is built, so a refresh superseded meanwhile
                    // does not overwrite the list.
                    cancellationToken.ThrowIfCancellationRequested();

                    DiscountViewModel.Items[index] = newItem;
                }
            }
        }
    }
}
