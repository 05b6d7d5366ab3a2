/*
 * Loads an owner's dynamic profile fields into a key-to-item dictionary and offers typed readers
 * over it, plus budget totals that derived classes fill. The constructor calls RefreshProfile.
 * RefreshProfile takes the dictionary from a process-wide cache guarded by one lock, or reloads it
 * from the database when the entry is absent or older than 60 seconds. InvalidateProfile drops an
 * entry so that the next refresh reloads it. The Get methods all read the dictionary from the last
 * refresh.
 */
using Dalnetix.Core.Values.Consulting;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Dalnetix.Consulting.Business
{
    public class ProfileBase
    {
        /// <summary>
        /// Keys of profile fields, used for lookups through the Get methods and for matching item
        /// keys in budget values. Several constants carry the same string and so address the same
        /// field.
        /// </summary>
        public const string INCOME_MAIN = "OSOBY_PRIJEM_MPH";
        public const string INCOME_AUX = "OSOBY_PRIJEM_MPV";
        public const string INCOME_OTHER = "OSOBY_PRIJEM_OP";
        public const string INCOME_MATERNITY = "OSOBY_PRIJEM_MD";
        public const string EXPENSES = "VYDAJE";
        public const string OUTSTANDING_LOAN = "OSOBY_NESPL_UVERY";
        public const string INCOME_RENT = "OSOBY_PRIJEM_PRONAJEM";
        public const string DISABILITY_DEGREE = "RIZIKA_INVALIDITA_STUPEN";
        public const string IS_EMPLOYEE = "OSOBY_ZAM";
        public const string IS_FREELANCER = "OSOBY_OSVC";
        public const string PAYS_SICKNESS_INSURANCE = "OSOBY_PLATCE_NEM";
        public const string IS_SPORTSMAN = "OSOBY_REG_SPORT";
        public const string IS_EARLY_PENSION_REQUIRED = "PENZE_CHCI_PREDDUCHOD";
        public const string IS_RENT_INCOME_CONSIDERED = "PENZE_ZVPRONAJEM";
        public const string EARLY_PENSION_YEARS = "PENZE_POCLET_PREDDUCHOD";
        public const string REQUIRED_PENSION_VALUE = "PENZE_CHCI_DUCHOD";
        public const string LACK_DEATH_YEARS = "LACK_DEATH_YEARS";
        public const string PENSION_YEARS = "PENSION_YEARS";
        public const string RISK_CHILD_HOSPITALIZATION = "RIZIKA_POBYT_V_NEMOCNICI";
        public const string RISK_CHILD_SERIOUS_DESIESE = "RIZIKA_VAZNA_ONEMOCNENI";
        public const string RISK_CHILD_PERMANENT_IMPAIRMENT = "RIZIKA_URAZ_TRVALE_NASLEDKY";
        public const string RISK_CHILD_LONG_TREATMENT = "RIZIKA_URAZ_DELSI_DOBA_LECENI";
        public const string RISK_CHILD_SMALL_INJURY = "RIZIKA_URAZ_DROBNY_URAZ";
        public const string RISK_DEATH_ILLNESS = "RIZIKA_SMRT_NEMOC";
        public const string RISK_DEATH_INJURY = "RIZIKA_SMRT_ÚRAZ";
        public const string RISK_DISABILITY_ILLNESS = "RIZIKA_INVALIDITA_NEMOC";
        public const string RISK_DEATH_CAR_ACCIDENT = "RIZIKA_SMRT_DOPRAVNI_NEHODA";
        public const string RISK_SMALL_INJURY = "RIZIKA_URAZ_DROBNY_URAZ";
        public const string RISK_DISABILITY_INJURY = "RIZIKA_INVALIDITA_URAZ";
        public const string RISK_WORK_INABILITY_2M = "RIZIKA_PRACNESCH_2MESIC";
        public const string RISK_INJURY_PERMANENT_IMPAIRMENT = "RIZIKA_URAZ_TRVALE_NASLEDKY";
        public const string RISK_WORK_INABILITY_1M = "RIZIKA_PRACNESCH_1MESIC";
        public const string RISK_WORK_INABILITY_3W = "RIZIKA_PRACNESCH_3TYDEN";
        public const string RISK_WORK_INABILITY_PREG = "RIZIKA_PRACNESCH_RIZIKTEHU";
        public const string RISK_HOSPITALIZATION = "RIZIKA_POBYT_V_NEMOCNICI";
        public const string RISK_SERIOUS_DECIESE = "RIZIKA_VAZNA_ONEMOCNENI";
        public const string RISK_LONG_TREATMENT = "RIZIKA_URAZ_DELSI_DOBA_LECENI";
        public const string RISK_DISABILITY_DEGREE = "RIZIKA_INVALIDITA_STUPEN";

        // Default values for active insurance possibilities.
        public const string YES_VALUE = "Ano";
        public const string NO_VALUE = "Ne";

        public const string OCCUPATION = "OSOBY_PROFESE";

        public const string RESERVE_1 = "OSOBY_ZELEZ_REZERVA";
        public const string RESERVE_SOME = "OSOBY_REZERV_NECO";
        public const string RESERVE_LI = "OSOBY_LIKVID_REZERVA";
        public const string EXP_LI = "OSOBY_LIKVID_REZERVA";
        public const string EXPENSE_CHRISTMAS = "OSOBY_VANOCE";

        public const string EXPENSE_LOAN = "OSOBY_SPLATKY_UVERU";
        public const string EXPENSE_LIVING = "OSOBY_BYDLENI";
        public const string EXPENSE_ALI = "OSOBY_VYZIVNE";
        public const string EXPENSE_EDU = "OSOBY_SKOLNE";
        public const string EXPENSE_CAR = "OSOBY_AUTO";
        public const string EXPENSE_PHONE = "OSOBY_TEL";
        public const string EXPENSE_FOOD = "OSOBY_JIDLO";
        public const string EXPENSE_SMOKE = "OSOBY_KOURENI";
        public const string EXPENSE_OTHER = "OSOBY_OSTATNI";

        protected const string TARGET_CAPITAL_CHILD = "SPORINV_PD_CIL_KAPITAL";
        protected const string TARGET_CAPITAL1_ADULT = "SPORINV_VAZCIL1_KAPITAL_1";
        protected const string TARGET_CAPITAL2_ADULT = "SPORINV_VAZCIL2_KAPITAL";
        protected const string TARGET_CAPITAL3_ADULT = "SPORINV_VAZCIL3_KAPITAL";
        protected const string TARGET_CAPITAL_POWER_R_REQUIRED = "SPORINV_ZR_CHCI";
        protected const string TARGET_CAPITAL_POWER_R = "SPORINV_ZR_VYSE";

        /// <summary>
        /// The one lock shared by every instance; it guards every read and write of profileCache, a
        /// plain Dictionary.
        /// </summary>
        static object locker = new();
        /// <summary>
        /// Per-owner cache of the loaded field dictionary and the local time it was loaded. That
        /// same dictionary object is handed to every instance for the owner, so they share it.
        /// </summary>
        static Dictionary<Guid, Tuple<Dictionary<string, DynFldItemVO>, DateTime>> profileCache = new();

        Dictionary<string, DynFldItemVO> profiles;
        /// <summary>
        /// Item keys skipped when UserDfProfile.Load sums expenses. The Christmas expense is among
        /// them because Load adds it back spread over twelve months.
        /// </summary>
        protected readonly List<string> igonredExpenses = new()
        {
            OUTSTANDING_LOAN
            , RESERVE_1
            , RESERVE_SOME
            , RESERVE_LI
            , EXPENSE_CHRISTMAS
        };

        private readonly Guid ownerId;

        public ProfileBase(Guid ownerId)
        {
            this.ownerId = ownerId;
            RefreshProfile();
        }

        public Guid OwnerId => ownerId;


        public void RefreshProfile()
        {
            // Cleared first, so if the load below throws, the instance keeps no earlier dictionary
            // and later lookups throw rather than return old values.
            profiles = null;

            lock (locker)
            {
                profileCache.TryGetValue(ownerId, out Tuple<Dictionary<string, DynFldItemVO>, DateTime>? cache);
                // Reload when there is no entry, or when the entry's time plus 60 seconds is
                // before now. An entry loaded 45 seconds ago is reused; one loaded 61 seconds ago
                // is reloaded.
                if (cache == null || cache.Item2.AddSeconds(60) < DateTime.Now)
                {
                    // The database read runs inside the lock, so refreshes for other owners wait
                    // until it returns.
                    var profileItems = new DynFldItemDO().listWithValues(null, new PersonVO(ownerId), false);
                    profiles = new Dictionary<string, DynFldItemVO>();
                    foreach (var item in profileItems)
                    {
                        // Uses the indexer rather than Add, so a repeated key keeps the last item
                        // instead of throwing.
                        profiles[item.Key] = item;
                    }

                    profileCache[ownerId] = new Tuple<Dictionary<string, DynFldItemVO>, DateTime>(profiles, DateTime.Now);
                }
                else
                {
                    profiles = cache.Item1;
                }
            }
        }

        /// <summary>
        /// The next RefreshProfile for this owner, from any instance, then reloads from the
        /// database. Instances already holding the old dictionary keep it until they refresh.
        /// </summary>
        public static void InvalidateProfile(Guid ownerId)
        {
            lock (locker)
            {
                profileCache.Remove(ownerId);
            }
        }

        /// <summary>
        /// Income from the main job.
        /// </summary>
        public double IncomeMain { get; protected set; }

        /// <summary>
        /// Income from the second job.
        /// </summary>
        public double IncomeAux { get; protected set; }

        /// <summary>
        /// Income from the pensions.
        /// </summary>
        public double IncomeOther { get; protected set; }

        /// <summary>
        /// Income from the maternity leave or income insurance.
        /// </summary>
        public double IncomeMaternity { get; protected set; }

        /// <summary>
        /// Daily expenses (without incomes and reserves).
        /// </summary>
        public double Expenses { get; protected set; }


        /// <summary>
        /// True only when the field exists, has a value, and its text equals YES_VALUE exactly. A
        /// missing field or any other text, including a different letter case, gives false.
        /// </summary>
        public bool GetBool(string key)
        {
            var item = GetItem(key);
            if (item == null || item.Value == null) return false;

            return item.Value.Value.ToString() == YES_VALUE;
        }

        /// <summary>
        /// Returns null for a missing field or a null value. The stored value must be a string, or
        /// the cast throws.
        /// </summary>
        public string? GetString(string key)
        {
            var item = GetItem(key);
            if (item == null || item.Value == null) return null;

            return (string)item.Value.Value;
        }

        /// <summary>
        /// Parses the stored string as a double in the current culture and truncates toward zero,
        /// so "12.7" gives 12. Null comes back only for a missing field or a null value; text that
        /// fails to parse returns 0.
        /// </summary>
        public int? GetInt(string key)
        {
            var item = GetItem(key);

            if (item == null || item.Value == null) return null;

            double value;
            double.TryParse((string)item.Value.Value, out value);
            return (int)value;
        }

        /// <summary>
        /// The key must exist: for a missing key GetItem returns null and reading DisplayName
        /// throws.
        /// </summary>
        public string GetName(string key)
        {
            return GetItem(key).DisplayName;
        }

        /// <summary>
        /// Returns null for an unknown key; profiles must already be set by RefreshProfile.
        /// </summary>
        private DynFldItemVO GetItem(string key)
        {
            profiles.TryGetValue(key, out var value);
            return value;
        }
    }
}
