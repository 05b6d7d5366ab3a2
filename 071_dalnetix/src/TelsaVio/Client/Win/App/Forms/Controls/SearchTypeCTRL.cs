/*
 * Holds the search selection of "types" for one category and keeps the read-only text box in step
 * with it. The Type property picks the category, which sets both the caption and the source list
 * that GetAvailableTypes reads, so it should be set before browsing, SelectAll or setFilter. The
 * selection changes through the SelectedTypes setter, the browse dialog, Reset or setFilter. Each
 * path rebuilds the text and then raises TypeSet with a SearchEventArgs whose IsEmpty tells
 * listeners whether anything is left. HiddenTypes is applied by Id when types are offered and when
 * SelectedTypes is assigned.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using welvolor.dalnetix.Client.Win.Base.Forms.ViewModel;
using dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedResources;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Issues.Contract.ET;
using Seltevan.Common.Utils;
using Dalnetix.Core.Dto;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values.G2NDiscount;
using welvolor.dalnetix.Core.Values.TransferOrder;

namespace TelsaVio.Client.Win.App.Forms.Controls
{
    public partial class SearchTypeCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Untyped list of the selected value objects. The SelectedTypes setter replaces it with a
        /// new list, while the other paths clear and refill this same instance. The getter hands
        /// out this instance, so a caller that edits it changes the control's selection without
        /// updating the text or raising an event.
        /// </summary>
        ArrayList _selectedType = new ArrayList();

        /// <summary>
        /// Gets or sets the hidden types. These are left out of the
        /// available and the selected types.
        /// </summary>
        /// <value>The hidden types.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Guid> HiddenTypes
        {
            // Filtering happens only when SelectedTypes is assigned and when GetAvailableTypes
            // runs. Changing this list later leaves an existing selection as it is.
            get; 
            set;
        } = new List<Guid>();

        public SearchTypeCTRL()
        {
            InitializeComponent();

            InitializeComponents();
        }

        void InitializeComponents()
        {
            // The localization and image-list singletons are only used at run time, so the
            // designer gets the captions and images set in InitializeComponent.
            if (IsDesignMode)
                return;

            grpBox.Text = LocalizationHelper.Instance.getResString(this, this.grpBox.Name, grpBox.Text);

            cmdBrowse.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("selectors_add.png");
            cmdClear.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("selectors_delete.png");
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TypeTypeEnum Type
        {
            get { return _typeType; }
            set 
            {
                _typeType = value;
                // Type values not named here keep the current caption. Setting Type leaves the
                // current selection and text unchanged.
                grpBox.Text =  _typeType switch
                               {
                                   TypeTypeEnum.Person => DesignMode ? "Person type" : LocalizationHelper.Instance.getResString(this, "grpBoxPersType", grpBox.Text),
                                   TypeTypeEnum.Institution => DesignMode ? "Institution type" : LocalizationHelper.Instance.getResString(this, "grpBoxInstType", grpBox.Text),
                                   TypeTypeEnum.TransferOrder => DesignMode ? "Transfer orders states" : LocalizationHelper.Instance.getResString(this, "TO_State", grpBox.Text),
                                   TypeTypeEnum.GrossToNetStates => DesignMode ? "G2N States" : LocalizationHelper.Instance.getResString(this, "G2N_States", grpBox.Text),
                                   TypeTypeEnum.GrossToNetTypes => DesignMode ? "G2N Types" : LocalizationHelper.Instance.getResString(this, "G2N_Types", grpBox.Text),
                                   TypeTypeEnum.IssuesStates => DesignMode ? "Issue States" : LocalizationHelper.Instance.getResString(this, "Issues_States", grpBox.Text),
                                   TypeTypeEnum.IssuesTypes => DesignMode ? "Issue Types" : LocalizationHelper.Instance.getResString(this, "Issues_Types", grpBox.Text),
                                   _ => grpBox.Text,
                               };
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ArrayList SelectedTypes
        {
            get
            {
                return _selectedType;
            }
            set
            {
                // A null assignment is ignored: the selection, the text and the event all stay as
                // they were.
                if (value == null)
                    return;

                // Cast throws InvalidCastException if an element does not implement IValueObject.
                // The copy means later changes to the caller's list do not reach the control. If
                // every item is hidden, the selection ends up empty.
                _selectedType = new ArrayList(value.Cast<IValueObject>().Where(t => !HiddenTypes.Contains(t.Id)).ToArray());

                if (_typeType == TypeTypeEnum.TransferOrder)
                {
                    txtType.Text = "";
                    // Each element is cast to TOtemplateInstanceStateTypeVO, and a different type
                    // throws. Every name is followed by "; ", so states A and B give "A; B; ". The
                    // name is looked up as "TO_" plus its upper-case form, with the raw name
                    // passed as the second argument.
                    foreach (TOtemplateInstanceStateTypeVO typeVO in _selectedType)
                    {
                        txtType.Text += SharedStringsHelper.Text("TO_" + typeVO.TypeName.ToUpper(), typeVO.TypeName) + "; ";
                    }
                }
                else
                {
                    txtType.Text = TypeBO.mapListToString(_selectedType);
                }
                // Raised even when the new list equals the old one. IsEmpty is true only when
                // nothing survived the hidden filter.
                SearchEventArgs args = new SearchEventArgs(false);

                if (_selectedType.Count.Equals(0))
                {
                    args.IsEmpty = true;
                }

                FireTypeSet(args);
            }
        }

        private void cmdBrowse_Click(object sender, EventArgs e)
        {
            IEnumerable<TypeVO> types = GetAvailableTypes();
            ListSelectorViewModel viewModel = new ListSelectorViewModel();
            // An item starts checked when _selectedType.Contains finds it, which uses Equals. The
            // dialog opens 10 pixels to the right of the control's top-right corner, in screen
            // coordinates.
            viewModel.DisplayDialog(types.Select(x => new ListSelectorItem(_selectedType.Contains(x),
                                                            _typeType == TypeTypeEnum.TransferOrder ? SharedStringsHelper.Text("TO_" + x.TypeName.ToUpper(), x.TypeName) : x.TypeName,
                                                            x)).ToList(), this.PointToScreen(new System.Drawing.Point(this.Width + 10, 0)));

            // A null ReturnObject means no result came back, so the selection and text are kept
            // and no event is raised.
            if (viewModel.ReturnObject != null)
            {
                _selectedType.Clear();
                txtType.Text = "";

                // ReturnObject must be a List<object>, and each entry a TypeVO, or the casts
                // throw. An empty list clears the selection and raises the event with IsEmpty set.
                foreach (TypeVO type in (List<object>)viewModel.ReturnObject)
                {
                    _selectedType.Add(type);
                    // Transfer-order names each get a trailing "; ". For other types the separator
                    // goes only between names, so A and B give "A; B".
                    if (_typeType == TypeTypeEnum.TransferOrder)
                        txtType.Text += SharedStringsHelper.Text("TO_" + type.TypeName.ToUpper(), type.TypeName) + "; ";
                    else
                        txtType.Text += (string.IsNullOrEmpty(txtType.Text)? "" : "; ") + type.TypeName;
                }
                SearchEventArgs args = new SearchEventArgs(false);

                if (_selectedType.Count.Equals(0))
                {
                    args.IsEmpty = true;
                }

                FireTypeSet(args);
            }
        }

        private void cmdClear_Click(object sender, EventArgs e)
        {
            Reset();
        }

        public void Reset()
        {
            // Every branch empties the list, so the event below always reports IsEmpty.
            switch (_typeType)
            {
                case TypeTypeEnum.Person:
                    ResetPerson();
                    break;
                case TypeTypeEnum.Institution:
                    ResetInstitution();
                    break;
                case TypeTypeEnum.TransferOrder:
                    ResetTransferOrders();
                    break;
                default:
                    _selectedType.Clear();
                    txtType.Text = string.Empty;
                    break;
            }
            SearchEventArgs args = new SearchEventArgs(false);

            if (_selectedType.Count.Equals(0))
            {
                args.IsEmpty = true;
            }

            FireTypeSet(args);
        }

        private void ResetPerson()
        {
            _selectedType.Clear();
            txtType.Text = TypeBO.mapListToString(_selectedType);
        }

        private void ResetInstitution()
        {
            _selectedType.Clear();
            txtType.Text = TypeBO.mapListToString(_selectedType);
        }

        private void ResetTransferOrders()
        {
            _selectedType.Clear();
            txtType.Text = TOtemplateInstanceStateBO.MapListToString(_selectedType);
        }

        public void setFilter()
        {
            // Only Person and Institution apply defaults. For any other type the selection is kept
            // as it is, but the event is still raised.
            switch (_typeType)
            {
                case TypeTypeEnum.Person:
                    setFilterPerson();
                    break;
                case TypeTypeEnum.Institution:
                    setFilterInstitution();
                    break;
                default:
                    break;
            }
            SearchEventArgs args = new SearchEventArgs(false);

            if (_selectedType.Count.Equals(0))
            {
                args.IsEmpty = true;
            }

            FireTypeSet(args);
        }

        public void SelectAll()
        {
            TypeVO[] types = GetAvailableTypes();
            // Going through the setter reformats the text and raises TypeSet. It also re-applies
            // the hidden filter, which has no effect here because GetAvailableTypes already
            // applied it.
            SelectedTypes = new ArrayList(types);
        }

        private TypeVO[] GetAvailableTypes()
        {
            IEnumerable<TypeVO> types;

            // The source depends on _typeType. The Issue lists are rebuilt as new TypeVO objects
            // from the enumeration data on every call. Unknown types yield an empty array.
            switch (_typeType)
            {
                case TypeTypeEnum.Person:
                    types = LocalPersonTypeSLFilteredByModuleSettings.List;
                    break;
                case TypeTypeEnum.Institution:
                    types = InstitutionTypeSLFilteredByModuleSettings.List;
                    break;
                case TypeTypeEnum.TransferOrder:
                    types = AppSession.Instance.TransferOrderStatesByRight;
                    break;
                case TypeTypeEnum.GrossToNetStates:
                    types = G2NDiscountStateTypeSL.Instance.List;
                    break;
                case TypeTypeEnum.GrossToNetTypes:
                    types = AppSession.Instance.GrossToNetTypes;
                    break;
                case TypeTypeEnum.IssuesStates:
                    types = IssueStates.ET.Data.Select(x => new TypeVO(x.Id) { TypeName = x.Name, TypeKey = x.Key }).ToList();
                    break;
                case TypeTypeEnum.IssuesTypes:
                    types = IssueTypes.ET.Data.Select(x => new TypeVO(x.Id) { TypeName = x.Name, TypeKey = x.Key }).ToList();
                    break;
                default:
                    types = new List<TypeVO>();
                    break;
            }

            return types.Where(t => !HiddenTypes.Contains(t.Id)).ToArray();
        }

        private void setFilterPerson()
        {
            // Preferred types for the current organisational unit, narrowed to PersonTypeVO.
            var filterResult = TypeBO.Filter<PersonTypeVO>(AppSession.Instance.OrgUnitPreferredTypes);

            // With no preferred types, the first doctor type is added, but only if the
            // module-settings list allows it. This branch adds to the current selection without
            // clearing it.
            if (filterResult.Count == 0)
            {
                PersonTypeVO defaultType = LocalPersonTypeSL.List.FirstOrDefault(t => t.IsDoctor);

                if (defaultType != null && LocalPersonTypeSLFilteredByModuleSettings.List.Contains(defaultType))
                    _selectedType.Add(defaultType);
            }
            else
            {
                // With preferred types, the selection is replaced by those the module-settings
                // list permits. That can be none, leaving the selection empty.
                _selectedType.Clear();
                _selectedType.AddRange(filterResult.Where(p => LocalPersonTypeSLFilteredByModuleSettings.List.Contains(p)).ToList());
            }

            txtType.Text = TypeBO.mapListToString(_selectedType);
        }

        private void setFilterInstitution()
        {
            var filterResult = TypeBO.Filter<InstitutionTypeVO>(AppSession.Instance.OrgUnitPreferredTypes);

            // Same pattern as setFilterPerson, with the pharmacy type as the fallback. It is added
            // only when module settings allow it and without clearing the current selection.
            if (filterResult.Count == 0)
            {
                var pharmacyType = InstitutionTypeSL.GetPharmacy();

                if (InstitutionTypeSLFilteredByModuleSettings.List.Contains(pharmacyType))
                    _selectedType.Add(InstitutionTypeSL.GetPharmacy());
            }
            else
            {
                _selectedType.Clear();
                _selectedType.AddRange(filterResult.Where(p => InstitutionTypeSLFilteredByModuleSettings.List.Contains(p)).ToList());
            }

            txtType.Text = TypeBO.mapListToString(_selectedType);
        }

        /// <summary>
        /// The event arguments are always a SearchEventArgs, but they arrive typed as EventArgs.
        /// Handlers must cast to read IsEmpty.
        /// </summary>
        public event TypeSetDlg TypeSet;
        private TypeTypeEnum _typeType;
        public delegate void TypeSetDlg(object sender, EventArgs e);

        void FireTypeSet(SearchEventArgs e)
        {
            // The null-conditional call means nothing happens when no handler is attached.
            TypeSet?.Invoke(this, e);
        }
    }
}
