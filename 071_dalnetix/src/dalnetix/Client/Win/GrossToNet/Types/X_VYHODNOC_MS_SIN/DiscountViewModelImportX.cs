/*
 * Edits an import discount tied to a parent discount and checks its validity range. FillViewModel
 * takes ValidFrom and ValidTo from the dto or uses today. On the first call only, it subscribes
 * the property-changed handler and starts loading parents. The indexer flags ValidFrom after
 * ValidTo on both dates; for ValidFrom it also asks the server for overlapping imports with the
 * same parent and checks the range lies within the parent's. CreateDto sends the parent id, a
 * MinValue date and the validity dates as UTC dates.
 */
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Client.Win.GrossToNet.Types.ImportBase;
using Dalnetix.GrossToNet.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.GrossToNet.Contract;

namespace Dalnetix.Client.Win.GrossToNet.Types.X_VYHODNOC_MS_SIN
{
    public class DiscountViewModelImportX : DiscountViewModelImport
    {
        public override G2NTemplateDto SelectedTemplate
        {
            get => _selectedTemplate;
            set
            {
                if (ReferenceEquals(_selectedTemplate, value))
                    return;
                _selectedTemplate = value;
                RaisePropertyChanged(nameof(SelectedTemplate));
            }
        }
        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            // The flag is read and cleared before base.FillViewModel, so later fills skip the
            // subscription and parent loading below, and the handler is attached only once.
            bool firstInit = _firstInit;
            _firstInit = false;

            base.FillViewModel(discountDto);

            // Missing dates become today; the setters below would ignore a null anyway.
            if (discountDto.ValidFrom.HasValue)
            {
                ValidFrom = discountDto.ValidFrom.Value;
            }
            else
            {
                ValidFrom = DateTime.Today;
            }
            if (discountDto.ValidTo.HasValue)
            {
                ValidTo = discountDto.ValidTo.Value;
            }
            else
            {
                ValidTo = DateTime.Today;
            }

            if (firstInit)
            {
                PropertyChanged += DiscountViewModelImport_PropertyChanged;
                LoadParentsAsync();
                _firstInit = false;
            }
            
        }

        public override G2NDiscountDto CreateDto()
        {
            var dto = base.CreateDto();
            if (Parent != null)
                dto.ParentDiscount = Parent.Id;
            dto.Date = DateTime.MinValue.ToUtcDate();
            if (ValidFrom.HasValue)
                dto.ValidFrom = ValidFrom.Value.ToUtcDate();
            if (ValidTo.HasValue)
                dto.ValidTo = ValidTo.Value.ToUtcDate();
            return dto;
        }

        /// <summary>
        /// Replaces the base list instead of extending it, so only these four columns are
        /// validated.
        /// </summary>
        protected override IEnumerable<string> ValidatedColums => new[]
            {
                nameof(Parent),
                nameof(Items),
                nameof(ValidFrom),
                nameof(ValidTo),
            };

        public override DateTime? ValidFrom
        {
            get => base.ValidFrom;
            set
            {
                if (ValidFrom == value)
                {
                    // bez flow
                    return;
                }
                // A null leaves the stored date in place but still notifies, so bound controls
                // show the kept value.
                if (value != null)
                    base.ValidFrom = value;

                RaisePropertyChanged(nameof(ValidFrom));
            }
        }

        public override DateTime? ValidTo
        {
            get => base.ValidTo;
            set
            {
                if (ValidTo == value)
                {
                    // bez flow
                    return;
                }
                if (value != null)
                    base.ValidTo = value;

                RaisePropertyChanged(nameof(ValidTo));
            }
        }

        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case nameof(ValidFrom):
                        // Checked only when both ends are set; e.g. from the 10th to the 5th
                        // returns the from-to message on both columns.
                        if (ValidFrom != null && ValidTo != null && ValidFrom > ValidTo)
                            return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_ValidFromTo;
                        return ValidateAgainstParent();
                    case nameof(ValidTo):
                        if (ValidFrom != null && ValidTo != null && ValidFrom > ValidTo)
                            return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_ValidFromTo;
                        return string.Empty;
                    default:
                        return base[columnName];
                }
            }
        }

        private string ValidateAgainstParent()
        {
            if (Parent == null)
                return string.Empty;

            // The search uses the states from the module settings, this discount's type, and its
            // validity range as UTC dates.
            var local = Locator.Get<IG2NLocal>("G2NLocal");
            var search = new DiscountSearchDto
            {
                States = local.GetG2NModuleSettings().StatesForImportOverlapCheck,
                Types = new List<Guid> { TypeId },
                DateFrom = ValidFrom.ToUtcDate(),
                DateTo = ValidTo.ToUtcDate()
            };
            var discounts = ServerProxy.Instance.SearchObject(search);
            // Any other discount with a different Id and the same parent whose range intersects
            // this one gives the overlap message; the Id check skips this discount's own record.
            if (discounts != null && discounts
                    .AreDateRangesIntersecting(d => d.ValidFrom, d => d.ValidTo, ValidFrom, ValidTo)
                    .Any(d => d.Id != Id && d.ParentDiscount.HasValue && d.ParentDiscount.Value == Parent.Id))
            {
                return "Tento typ importu již v zadaném rozsahu platostí existuje.";
            }

            // Checked only when the parent has both dates; e.g. a parent covering days 1–30 and an
            // import covering days 5–35 fails because 35 lies past 30.
            if (Parent.ValidFrom.HasValue && Parent.ValidTo.HasValue
                && (Parent.ValidFrom.Value > ValidFrom.Value || Parent.ValidTo.Value < ValidTo.Value))
            {
                return "Platnost importu je mimo hranice platnosti nadřazené podmínky.";
            }

            return string.Empty;
        }
    }
}
