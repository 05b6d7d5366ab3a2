/*
 * Keeps the risk settings for one person with a profile, together with the yes/no and list-valued
 * risk parameters tied to that profile's owner. RiskChild holds five integer amounts that raise
 * change notifications only when a value really changes, and it builds five RiskParameter entries
 * keyed to the profile owner. Each RiskParameterBase holds a string Value. Unless SuppressSaving
 * is set, every changed value is written through SaveDfProfileValue to the dynamic-field store,
 * and the owner's profile is then invalidated. RiskParameter maps IsSelected to the strings "Ano"
 * and "Ne", and RiskParameterListDegrees carries a fixed list of choices.
 */
using System.ComponentModel;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace Dalnetix.Consulting.Business.RisksAndPensions;

public class RiskChild : ResultBase
{
    private PersonWithProfile person;
    private readonly PersonYesNoCollection riskParameters = new PersonYesNoCollection();
    
    /// <summary>
    /// Each parameter starts at "Ne" without being saved, so building a RiskChild writes nothing to
    /// storage, and only later changes to a parameter's Value are persisted.
    /// </summary>
    public RiskChild(PersonWithProfile person, UserVO changeUser)
    {
        this.person = person;
        RiskParameters.Add(new RiskParameter("RIZIKA_URAZ_DROBNY_URAZ", person.Profile.OwnerId, changeUser), person.Profile);
        RiskParameters.Add(new RiskParameter("RIZIKA_URAZ_TRVALE_NASLEDKY", person.Profile.OwnerId, changeUser), person.Profile);
        RiskParameters.Add(new RiskParameter("RIZIKA_URAZ_DELSI_DOBA_LECENI", person.Profile.OwnerId, changeUser), person.Profile);
        RiskParameters.Add(new RiskParameter("RIZIKA_VAZNA_ONEMOCNENI", person.Profile.OwnerId, changeUser), person.Profile);
        RiskParameters.Add(new RiskParameter("RIZIKA_POBYT_V_NEMOCNICI", person.Profile.OwnerId, changeUser), person.Profile);
        
    }

    public PersonWithProfile PersonWithProfile => person;

    private int permanentImpairment;
    
    [ProfileValue("TND", Label = "Trvalé následky")]
    public int PermanentImpairment
    {
        get { return permanentImpairment; }
        set
        {
            // An equal value returns early, so assigning the same amount raises no
            // PropertyChanged, and the other four amount setters follow the same rule.
            if (permanentImpairment == value)
                return;
            permanentImpairment = value;
            OnPropertyChanged();
        }
    }
    
    private int dailyCompensation;
    
    [ProfileValue("DOD", Label = "Denní odškodné")]
    public int DailyCompensation
    {
        get { return dailyCompensation; }
        set
        {
            if (dailyCompensation == value)
                return;
            dailyCompensation = value;
            OnPropertyChanged();
        }
    }
    
    private int dailyHospitalizationCompensation;
    [ProfileValue("PND", Label = "Pobyt v nemocnici")]
    public int DailyHospitalizationCompensation
    {
        get { return dailyHospitalizationCompensation; }
        set
        {
            if (dailyHospitalizationCompensation == value)
                return;
            dailyHospitalizationCompensation = value;
            OnPropertyChanged();
        }
    }

    private int seriousDiseases;
    [ProfileValue("VOD", Label = "Vážná onemocnění")]
    public int SeriousDiseases
    {
        get { return seriousDiseases; }
        set
        {
            if (seriousDiseases == value)
                return;
            seriousDiseases = value;
            OnPropertyChanged();
        }
    }

    private int physicalDamage;
    [ProfileValue("TPD", Label = "Tělesné poškození")]
    public int PhysicalDamage
    {
        get { return physicalDamage; }
        set
        {
            if (physicalDamage == value)
                return;
            physicalDamage = value;
            OnPropertyChanged();
        }
    }
    
    public PersonYesNoCollection RiskParameters => riskParameters;
}

public class RiskParameter : RiskParameterBase
{
    public RiskParameter(string key, Guid ownerId, UserVO changeUser) : base(key, ownerId, changeUser)
    {
        // SuppressSaving is switched on around the default, so the initial "Ne" changes the field
        // from its empty start without calling SaveDfProfileValue, and it is switched off
        // afterwards so that later changes are saved.
        SuppressSaving = true;
        Value = "Ne";
        SuppressSaving = false;
	}
    
    public bool IsSelected
    {
        // Any Value other than "Ano", including an empty or unrecognised string, reads as not
        // selected.
        get { return Value == "Ano"; }
        set
        {
			if (IsSelected == value)
				return;
			// For example, setting true while Value is "Ne" stores "Ano", which saves it unless
			// suppressed and raises PropertyChanged for Value and then for IsSelected.
			string v = value ? "Ano" : "Ne";
            if (Value != v)
            {
                Value = v;
				RaisePropertyChanged(nameof(IsSelected));
			}
        }
    }
}

public class RiskParameterBase : INotifyPropertyChanged
{
    private readonly Guid ownerId;
    private readonly UserVO changeUser;
    private string key;
    private string name;
    /// <summary>
    /// The field starts empty rather than null, so the first assignment of any non-empty string
    /// counts as a change.
    /// </summary>
    private string value = string.Empty;
    private bool suppressSaving;
    
    public RiskParameterBase(string key, Guid ownerId, UserVO changeUser)
    {
        Key = key;
        this.ownerId = ownerId;
		this.changeUser = changeUser;
	}

    public string Value
    {
        get { return value; }
        set
        {
            if (this.value != value)
            {
                this.value = value;
                // The save happens after the field is updated and before subscribers are notified,
                // so a handler reading Value sees the new string; with SuppressSaving set, only
                // the notification is raised.
                if (!SuppressSaving)
                    SaveDfProfileValue(Key, ownerId, value, changeUser);
                RaisePropertyChanged(nameof(Value));
            }
        }
    }

    public string Key
    {
        get { return key; }
        set
        {
            // The ordinal comparison makes keys that differ only in letter case count as
            // different, so such a change still raises PropertyChanged.
            if (string.Equals(key, value, StringComparison.Ordinal))
                return;
            key = value;
            RaisePropertyChanged(nameof(Key));
        }
    }

    public string Name
    {
        get { return name; }
        set
        {
            if (string.Equals(name, value, StringComparison.Ordinal))
                return;
            name = value;
            RaisePropertyChanged(nameof(Name));
        }
    }

    public static void SaveDfProfileValue(string key, Guid ownerId, string value, UserVO changeUser)
    {
        DynFldItemVO ditem = new DynFldItemVO {Key = key};
        // If no dynamic field exists for the key, the method returns without saving anything and
        // without invalidating the profile.
        if (!DynFldItemDO.Instance.findByKey(ditem))
            return;
        // The value is attached to the same item instance that was passed to findByKey, and its
        // owner is a PersonVO built from ownerId.
        DynFldItemVO.ItemValue dfValue = new DynFldItemVO.ItemValue
        {
            Value = value, 
            Owner = new PersonVO(ownerId),
            DynFldItem = ditem
        };
        DynFldItemDO.Instance.saveValue(dfValue, changeUser, false);
        // Invalidation runs only after saveValue returns, so an exception thrown by the save skips
        // it.
        ProfileBase.InvalidateProfile(ownerId);
    }
    
    public bool SuppressSaving
    {
        get { return suppressSaving; }
        set
        {
            if (suppressSaving == value)
                return;
            suppressSaving = value;
            RaisePropertyChanged(nameof(SuppressSaving));
        }
    }

	protected void RaisePropertyChanged(string propertyName) =>
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

	public event PropertyChangedEventHandler? PropertyChanged;
}

public class RiskParameterListDegrees : RiskParameterBase
{
    private readonly List<string> values = new List<string>(); 
    public RiskParameterListDegrees(string key, Guid ownerId, UserVO changeUser) : base(key, ownerId, changeUser)
    {
        // The first choice is an empty string, which matches the empty Value that every parameter
        // starts with.
        values.Add(string.Empty);
        values.Add("3.st");
        values.Add("2. st, 3. st");
        
        values.Add("1. st, 2. st, 3. st");
    }
    
    public IEnumerable<string> Values => values;
}
