/*
 * Keeps one shared pair of multi-edit lists, one for persons and one for institutions, where each
 * list pairs chosen owners with values of chosen dynamic fields. Adding an owner or a field fills
 * each missing owner-by-field cell with the value currently stored for that owner, while each
 * field object carries the new value to apply. Every change recomputes the changed-cell count and
 * raises Changed, so a bound editor can rebuild its table from GetDataSet. GetChangedItems
 * compares stored and new values as text, and SaveChangedItems writes the cells that differ.
 */
using System;
using System.Collections;
using System.Data;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.CombinedVOs;

namespace TelsaVio.Client.Win.Base.Services
{
    public class ProfilesManager
    {
        /// <summary>
        /// Pairs one owner object with its list of per-field cells, which are looked up by field
        /// Id.
        /// </summary>
        public class MultiEditEntry
        {
            private IValueObject _owner;
            private ValueObjectList _values = new ValueObjectList();

            public MultiEditEntry(IValueObject pOwner)
            {
                Owner = pOwner;
            }

            public IValueObject Owner
            {
                get { return _owner; }
                set { _owner = value; }
            }

            public ValueObjectList Values
            {
                get { return _values; }
                set { _values = value; }
            }
        }

        /// <summary>
        /// One cell of the grid: the value stored for one field on one owner. Its Id is copied from
        /// the field, so the owning entry's Values can be indexed by field Id.
        /// </summary>
        public class MultiEditProfileValue : BaseVO
        {
            public MultiEditProfileValue(DynFldItemVO pProfile)
            {
                Id = pProfile.Id;
            }

            /// <summary>
            /// Builds the cell with a known value instead of leaving it null.
            /// </summary>
            public MultiEditProfileValue(DynFldItemVO pProfile, object pValue)
                : this(pProfile)
            {
                Value = pValue;
            }

            public DynFldItemVO ProfileItem { get; set; }

            public object Value { get; set; }
        }

        /// <summary>
        /// The constructor is private, so every caller works on these same two lists.
        /// </summary>
        public static readonly ProfilesManager Instance = new ProfilesManager();

        private ProfilesManager()
        {
            // The sample objects only fix each list's owner type; Add later accepts owners of
            // exactly that runtime type.
            _personsProfiles = new MultiEditEntries(new PersonWithDetailsCVO());
            _institutionsProfiles = new MultiEditEntries(new InstitutionVO());
        }

        private MultiEditEntries _personsProfiles;
        private MultiEditEntries _institutionsProfiles;

        public MultiEditEntries PersonsProfiles
        {
            get { return _personsProfiles; }
        }

        public MultiEditEntries InstitutionsProfiles
        {
            get { return _institutionsProfiles; }
        }

        /// <summary>
        /// Asks the GUI requestor to open the profiles multi-editor form, handing it this manager
        /// and the owner type to preselect; pDialogMode is passed through unchanged.
        /// </summary>
        public void Show(bool pDialogMode, IValueObject pSelectedOwnerType)
        {
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.ProfilesMultiEditorFRM, pDialogMode, this, pSelectedOwnerType);
        }

        /// <summary>
        /// Opens the editor with dialog mode off and no preselected owner type.
        /// </summary>
        public void Show()
        {
            Show(false, null);
        }

        /// <summary>
        /// Rows of the editor: an ArrayList of MultiEditEntry items, plus the list of chosen fields
        /// that form its columns. The Add and Remove overloads keep one cell per chosen field in
        /// every entry.
        /// </summary>
        public class MultiEditEntries : ArrayList
        {
            public delegate void ChangedEventHandler(object sender, EventArgs e);

            private IValueObject _ownerType;
            private ValueObjectList _profilesList = new ValueObjectList();
            /// <summary>
            /// Cached count of cells that differ, refreshed only by GetChangedItems, which
            /// OnChanged calls after each change.
            /// </summary>
            private int _changedValuesCnt;

            public MultiEditEntries(IValueObject pOwnerType) { _ownerType = pOwnerType; }

            /// <summary>
            /// Finds the entry by owner Id and returns null when there is none.
            /// </summary>
            public MultiEditEntry this[Guid pOwnerId]
            {
                get { return GetItem(pOwnerId); }
            }

            public IValueObject OwnerType
            {
                get { return _ownerType; }
            }

            public bool HasProfiles
            {
                get { return _profilesList.Count > 0; }
            }

            public int ProfilesCount
            {
                get { return _profilesList.Count; }
            }

            public int ChangedValuesCount
            {
                get { return _changedValuesCnt; }
            }

            /// <summary>
            /// Returns -1 for null or for an owner already present (matched by owner Id), and
            /// raises no Changed event in those cases.
            /// </summary>
            public override int Add(object value)
            {
                if (value == null)
                {
                    return -1;
                }
                if (Contains(value))
                {
                    return -1;
                }
                // A MultiEditEntry passed in directly is stored itself, after values are added for
                // any chosen fields it lacks.
                if (value.GetType().Equals(typeof(MultiEditEntry)))
                {
                    MultiEditEntry readyEntry = (MultiEditEntry)value;
                    for (int i = 0; i < _profilesList.Count; i++)
                    {
                        DynFldItemVO profile = (DynFldItemVO)_profilesList[i];
                        // Only fields that have no cell in the entry get a new one, so cells the
                        // entry already carries keep their values.
                        if (readyEntry.Values[profile.Id] == null)
                        {
                            MultiEditProfileValue newValue = new MultiEditProfileValue(profile);
                            if (readyEntry.Values.Add(newValue) > -1)
                            {
                                // Seeds the cell with the owner's stored value for this field; if
                                // nothing is stored, the cell stays null.
                                DynFldItemVO.ItemValue itemValue = DynFldItemBO.findValue(newValue.Id, readyEntry.Owner.Id);
                                if (itemValue != null)
                                {
                                    newValue.Value = itemValue.GetValue(null);
                                }
                            }
                        }
                    }
                    int val = base.Add(value);
                    OnChanged();
                    return val;
                }
                if (value is IValueObject)
                {
                    // The runtime types must match exactly, so a subclass of the owner type is
                    // rejected by the exception below.
                    if (value.GetType().Equals(_ownerType.GetType()))
                    {
                        MultiEditEntry entry = new MultiEditEntry((IValueObject)value);
                        // The entry is added before it is filled, so retVal is its index in the
                        // list.
                        int retVal = base.Add(entry);
                        for (int i = 0; i < _profilesList.Count; i++)
                        {
                            MultiEditProfileValue newValue = new MultiEditProfileValue((DynFldItemVO)_profilesList[i]);
                            if (entry.Values.Add(newValue) > -1)
                            {
                                DynFldItemVO.ItemValue itemValue = DynFldItemBO.findValue(newValue.Id, entry.Owner.Id);
                                if (itemValue != null)
                                {
                                    newValue.Value = itemValue.GetValue(null);
                                }
                            }
                        }
                        OnChanged();
                        return retVal;
                    }
                    throw new Exception(string.Format("Only Owners of type '{0}' are permitted for this instance.", _ownerType.GetType().Name));
                }
                else
                {
                    throw new Exception("Only MultiEditEntry and objects implementing IValueObject are permitted.");
                }
            }

            /// <summary>
            /// Adds each item in turn and counts the ones actually added; exceptions from
            /// wrong-typed items are swallowed so the rest still go in. For example, three owners
            /// of which one is a duplicate and one has another type return 1. Each successful inner
            /// Add raises Changed, and one more Changed follows at the end.
            /// </summary>
            public int Add(ValueObjectList pList)
            {
                if (pList == null)
                {
                    return -1;
                }
                int addedCnt = 0;
                for (int i = 0; i < pList.Count; i++)
                {
                    try
                    {
                        if (Add(pList[i]) >= 0) addedCnt++;
                    }
                    catch { }
                }
                OnChanged();
                return addedCnt;
            }

            /// <summary>
            /// Adds a field as a new column: it is appended to the chosen fields, and every
            /// existing entry gets a cell seeded from stored values. Returns how many entries
            /// accepted a cell, or -1 for null or an already chosen field, with no event in the
            /// duplicate case.
            /// </summary>
            public int Add(DynFldItemVO pProfile)
            {
                int retVal = 0;
                if (pProfile == null)
                {
                    return -1;
                }
                if (_profilesList.Contains(pProfile))
                {
                    return -1;
                }
                _profilesList.Add(pProfile);
                for (int i = 0; i < Count; i++)
                {
                    MultiEditProfileValue MEPVal = new MultiEditProfileValue(pProfile);
                    if (((MultiEditEntry)this[i]).Values.Add(MEPVal) > -1)
                    {
                        retVal++;
                        DynFldItemVO.ItemValue itemValue = DynFldItemBO.findValue(MEPVal.Id, ((MultiEditEntry)this[i]).Owner.Id);
                        if (itemValue != null)
                        {
                            MEPVal.Value = itemValue.GetValue(null);
                        }
                    }
                }
                OnChanged();
                return retVal;
            }

            /// <summary>
            /// Accepts either an entry or an owner object; for an owner, the matching entry is
            /// found by Id and removed. Changed is raised for any non-null argument, even when
            /// nothing matched.
            /// </summary>
            public override void Remove(object obj)
            {
                if (obj == null)
                {
                    return;
                }
                if (obj.GetType().Equals(typeof(MultiEditEntry)) && Contains(obj))
                {
                    base.Remove(obj);
                }
                if (obj is IValueObject && Contains(obj))
                {
                    base.Remove(GetItem(((IValueObject)obj).Id));
                }
                OnChanged();
            }

            /// <summary>
            /// Removes each listed owner or entry that is present, counts them, and swallows
            /// exceptions per item. Returns -1 only for a null list.
            /// </summary>
            public int Remove(ValueObjectList pList)
            {
                if (pList == null)
                {
                    return -1;
                }
                int removedCnt = 0;
                for (int i = 0; i < pList.Count; i++)
                {
                    try
                    {
                        if (Contains(pList[i]))
                        {
                            Remove(pList[i]);
                            removedCnt++;
                        }
                    }
                    catch { }
                }
                OnChanged();
                return removedCnt;
            }

            /// <summary>
            /// Drops a field column from the chosen fields and its cell from each entry. Returns 0
            /// for null and 1 otherwise, whether or not the field had been chosen.
            /// </summary>
            public int Remove(DynFldItemVO pProfile)
            {
                int retVal = 0;
                if (pProfile == null)
                {
                    return retVal;
                }
                if (_profilesList.Contains(pProfile))
                {
                    _profilesList.Remove(pProfile);
                }
                for (int i = 0; i < Count; i++)
                {
                    ((MultiEditEntry)this[i]).Values.Remove(pProfile);
                }
                OnChanged();
                return 1;
            }

            /// <summary>
            /// Membership test used by Add and Remove, in which only entries and owner objects can
            /// match. An entry first matches by reference; otherwise an entry or an owner matches
            /// when an existing entry's owner has the same Id according to IsIdEqual.
            /// </summary>
            public override bool Contains(object item)
            {
                if (item == null)
                {
                    return false;
                }
                if (!item.GetType().Equals(typeof(MultiEditEntry))
                    && !(item is IValueObject))
                {
                    return false;
                }
                if (Count == 0)
                {
                    return false;
                }
                if (item.GetType().Equals(typeof(MultiEditEntry)) && base.Contains(item))
                {
                    return true;
                }
                for (int i = 0; i < Count; i++)
                {
                    if (item.GetType().Equals(typeof(MultiEditEntry)))
                    {
                        if (((MultiEditEntry)this[i]).Owner.IsIdEqual(((MultiEditEntry)item).Owner))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (((MultiEditEntry)this[i]).Owner.IsIdEqual((IValueObject)item))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Scans the list and returns the first entry whose owner Id matches, or null.
            /// </summary>
            public MultiEditEntry GetItem(Guid pOwnerId)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (((MultiEditEntry)this[i]).Owner.Id.Equals(pOwnerId))
                    {
                        return (MultiEditEntry)this[i];
                    }
                }
                return null;
            }

            /// <summary>
            /// Indexed access; an index outside the list throws, as ArrayList does.
            /// </summary>
            public MultiEditEntry GetItem(int pIndex)
            {
                return (MultiEditEntry)base[pIndex];
            }

            /// <summary>
            /// Builds the editor's table: cId, cName, columns that depend on the owner type, then a
            /// CURR_ and NEW_ pair for each chosen field. CURR_ holds the entry's stored cell value
            /// and NEW_ holds the field's own value, the same pair that GetChangedItems compares.
            /// Each person or institution is loaded through its business object while its row is
            /// filled.
            /// </summary>
            public DataTable GetDataSet()
            {
                DataTable dt = new DataTable("ValueObjects");
                dt.Columns.Add("cId", typeof(Guid));
                dt.Columns.Add("cName", typeof(string));
                // Person lists get address and first-specialization columns, institution lists get
                // one info column, and any other owner type gets only Id and name.
                if (_ownerType.GetType().Equals(typeof(PersonWithDetailsCVO)))
                {
                    dt.Columns.Add("cPersAddress", typeof(string));
                    dt.Columns.Add("cPersSpec1", typeof(string));
                }
                else if (_ownerType.GetType().Equals(typeof(InstitutionVO)))
                {
                    dt.Columns.Add("cInstInfo", typeof(string));
                }
                foreach (DynFldItemVO i in _profilesList)
                {
                    // A field whose Id is g yields columns CURR_g and NEW_g, which
                    // GetItemFromDataSetColumn maps back to that field.
                    dt.Columns.Add("CURR_" + i.Id.ToString(), typeof(string));
                    dt.Columns.Add("NEW_" + i.Id.ToString(), typeof(string));
                }
                // Keying on cId makes Rows.Add throw for two entries with the same owner Id, which
                // the Id check in Add keeps from happening.
                dt.PrimaryKey = new DataColumn[] { dt.Columns["cId"] };
                foreach (MultiEditEntry j in this)
                {
                    DataRow dr = dt.NewRow();
                    dr["cId"] = j.Owner.Id;
                    dr["cName"] = j.Owner.DisplayName;
                    if (_ownerType.GetType().Equals(typeof(PersonWithDetailsCVO)))
                    {
                        // Loads the person with its workplace, then the workplace's related data,
                        // before the address and specialization are read.
                        PersonBO person = new PersonBO((PersonWithDetailsCVO)j.Owner);
                        person.findWithWorkplace(true);
                        new WorkplaceBO(person.Workplace.Values).ensureLoaded(false, false, true, false);

                        // The address text is the first non-empty value among sort name, print
                        // name, city and geographic unit name; if all are empty the cell stays
                        // DBNull.
                        if (person.Workplace.Values.Address != null)
                        {
                            if (!person.Workplace.Values.Address.SortName.Equals(""))
                            {
                                dr["cPersAddress"] = person.Workplace.Values.Address.SortName;
                            }
                            else if (!person.Workplace.Values.Address.PrintName.Equals(""))
                            {
                                dr["cPersAddress"] = person.Workplace.Values.Address.PrintName;
                            }
                            else if (!person.Workplace.Values.Address.City.Equals(""))
                            {
                                dr["cPersAddress"] = person.Workplace.Values.Address.City;
                            }
                            else if ((person.Workplace.Values.Address.GeoUnit != null) && !person.Workplace.Values.Address.GeoUnit.GeoUnitName.Equals(""))
                            {
                                dr["cPersAddress"] = person.Workplace.Values.Address.GeoUnit.GeoUnitName;
                            }
                        }
                        if (person.Workplace.Values.Specialization1 != null)
                        {
                            // Replaces the specialization reference with the full item from the
                            // static list, so its name can be read.
                            person.Workplace.Values.Specialization1 = StaticLists.SpecializationSL.Instance.getItemByObjRef(person.Workplace.Values.Specialization1);
                            dr["cPersSpec1"] = ((SpecializationVO)person.Workplace.Values.Specialization1).SpecializationName;
                        }
                    }
                    else if (_ownerType.GetType().Equals(typeof(InstitutionVO)))
                    {
                        InstitutionVO personalInstitution = (InstitutionVO)j.Owner;
                        // Loads the institution in place so its address can be read.
                        new InstitutionBO(personalInstitution).ensureLoaded();
                        if (personalInstitution.Address != null)
                        {
                            if (!personalInstitution.Address.SortName.Equals(""))
                            {
                                dr["cInstInfo"] = personalInstitution.Address.SortName;
                            }
                            else if (!personalInstitution.Address.PrintName.Equals(""))
                            {
                                dr["cInstInfo"] = personalInstitution.Address.PrintName;
                            }
                            else if (!personalInstitution.Address.City.Equals(""))
                            {
                                dr["cInstInfo"] = personalInstitution.Address.City;
                            }
                            else if ((personalInstitution.Address.GeoUnit != null) && !personalInstitution.Address.GeoUnit.GeoUnitName.Equals(""))
                            {
                                dr["cInstInfo"] = personalInstitution.Address.GeoUnit.GeoUnitName;
                            }
                        }
                    }
                    foreach (DynFldItemVO k in _profilesList)
                    {
                        dr["NEW_" + k.Id.ToString()] = k.GetValue();
                        // Relies on every entry having a cell for every chosen field, which the
                        // Add overloads maintain; the cell value itself may be null.
                        dr["CURR_" + k.Id.ToString()] = ((MultiEditProfileValue)j.Values[k.Id]).Value;
                    }
                    dt.Rows.Add(dr);
                }
                return dt;
            }

            /// <summary>
            /// Maps a GetDataSet column name back to its field by stripping the CURR_ (5
            /// characters) or NEW_ (4 characters) prefix and parsing the rest as a Guid. Other
            /// names return null, and a suffix that is not a Guid makes the Guid constructor throw.
            /// </summary>
            public DynFldItemVO GetItemFromDataSetColumn(string pColumnKey)
            {
                if (pColumnKey.StartsWith("CURR_"))
                {
                    return (DynFldItemVO)_profilesList.GetItem(new Guid(pColumnKey.Substring(5)));
                }
                else if (pColumnKey.StartsWith("NEW_"))
                {
                    return (DynFldItemVO)_profilesList.GetItem(new Guid(pColumnKey.Substring(4)));
                }
                return null;
            }

            /// <summary>
            /// Removes all field columns but keeps the owners, emptying each entry's cells; does
            /// nothing and raises no event when no fields are chosen.
            /// </summary>
            public void ClearAllProfiles()
            {
                if (_profilesList.Count == 0)
                {
                    return;
                }
                _profilesList.Clear();
                for (int i = 0; i < Count; i++)
                {
                    ((MultiEditEntry)this[i]).Values.Clear();
                }
                OnChanged();
            }

            /// <summary>
            /// Drops both the owners and the fields, and always raises Changed.
            /// </summary>
            public override void Clear()
            {
                _profilesList.Clear();
                base.Clear();
                OnChanged();
            }

            /// <summary>
            /// Collects one ItemValue for each cell whose stored value differs from its field's new
            /// value, comparing both as strings with null read as empty. For example, a stored 5
            /// and a new "5" match and are skipped, while null and "x" differ. Each ItemValue
            /// carries the new value, which is what saving writes. Also refreshes
            /// ChangedValuesCount.
            /// </summary>
            public ArrayList GetChangedItems()
            {
                ArrayList lstRet = new ArrayList();
                for (int i = 0; i < Count; i++)
                {
                    MultiEditEntry editEntry = (MultiEditEntry)this[i];
                    for (int j = 0; j < editEntry.Values.Count; j++)
                    {
                        MultiEditProfileValue entryProfileValue = (MultiEditProfileValue)editEntry.Values[j];
                        object entryProfileValueValue = entryProfileValue.Value;
                        // Looks the field up by the cell's Id, so every cell's field must still be
                        // among the chosen fields.
                        object defProfileValue = ((DynFldItemVO)_profilesList[entryProfileValue.Id]).GetValue();

                        if (!(entryProfileValueValue == null ? "" : entryProfileValueValue.ToString()).Equals(defProfileValue == null ? "" : defProfileValue.ToString()))
                        {
                            DynFldItemVO.ItemValue item = new DynFldItemVO.ItemValue(editEntry.Owner, ((DynFldItemVO)_profilesList[entryProfileValue.Id]), defProfileValue);
                            lstRet.Add(item);
                        }
                    }
                }
                _changedValuesCnt = lstRet.Count;
                return lstRet;
            }

            /// <summary>
            /// Recomputes the cells that differ and saves each one through the field business
            /// object with the given user, change-log flag and the field's value type. Returns how
            /// many saves reported success.
            /// </summary>
            public int SaveChangedItems(UserVO pChangeUser, bool pChangeLog)
            {
                int savedCnt = 0;
                foreach (DynFldItemVO.ItemValue i in GetChangedItems())
                {
                    if (DynFldItemBO.saveValue(i.Owner.Id, i.DynFldItem.Id, i.Value, pChangeUser, pChangeLog, i.DynFldItem.ValueType) == true)
                    {
                        savedCnt++;
                    }
                }
                return savedCnt;
            }

            public event ChangedEventHandler Changed;

            /// <summary>
            /// Refreshes the changed-cell count before notifying, so handlers read an up-to-date
            /// ChangedValuesCount.
            /// </summary>
            protected void OnChanged()
            {
                GetChangedItems();
                if (Changed != null)
                {
                    Changed(this, new EventArgs());
                }
            }
        }
    }
}
