/*
 * Builds DBSettings from a module setting and from live queries against the database.
 * ParseSettings reads keys from the ModuleSetting, each with its own default, and uses
 * SQLRunnerDao to resolve contract field ids, two DF item ids and the current database collation.
 * The collation is then reduced to a lookup key so that Mapping can pick a culture name.
 * SQLRunnerDao must be assigned before ParseSettings runs, because it is called without a null
 * check. LoadSettings hands back an empty ModuleSetting instead of null, so the keys' defaults
 * apply.
 */
namespace Dalnetix.Common.Business.Settings
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using Dalnetix.Common.Dao.Contract;
    using Dalnetix.Common.Domain;
    using Dalnetix.Common.Service.Contract.Settings;

    using Spring.Data;

    /// <summary>
    /// Provider pro nacteni vsech potrebnych nastaveni tykajicich se ovlivneni hledani proti SQL (collation, ...).
    /// </summary>
    public class DBSettingsProvider : BaseSettingsProvider<DBSettings>
    {
        public const string SearchOnlyInFTDFValueKey = "search-only-indf";
        public const string SearchPersonDFGroupKey = "search-person-df-group-key";
        public const string SearchPersonDFKey = "search-person-df-key";
        public const string SearchInstitutionDFGroupKey = "search-institution-df-group-key";
        public const string SearchInstitutionDFKey = "search-institution-df-key";
        public const string SearchContractFieldTypeKey = "search-contract-field-type-key";
        public const string FullTextSearchContractFields = "fulltext-search-contract-field-ids";

        /// <remarks>
        /// Umoznuje promoc vytvorit spojeni z platne databaze.
        /// </remarks>
        /// <summary>
        /// DAO pro provadeni SQL dotazu na DB.
        /// </summary>
        public ISQLRunnerDao SQLRunnerDao { get; set; }

        /// <remarks>
        /// Mapova nazev SQL collation na kod kultury v dotnet prostredi.
        /// Jedna se hlavne o to, ze v dotnet jsou nazvy kultur ve tvaru "en-US", 
        /// coz neodpovida collation table - v collat. tabulkach je nazev nepsany cookbookstyle (ruzne velikosti pismen), bez pomlcek, ...
        /// </remarks>
        /// <summary>
        /// Mapovani nazvu SQL collation na kod kultury.
        /// </summary>
        public Dictionary<string, string> Mapping { get; set; }

        /// <summary>
        /// Mapping starts empty, so every collation falls back to cs-CZ until entries are added.
        /// </summary>
        public DBSettingsProvider()
        {
            this.Mapping = new Dictionary<string, string>();
        }

        public override ModuleSetting LoadSettings()
        {
            // A null result from the base is replaced with an empty ModuleSetting, so
            // ParseSettings does not receive null from this path and reads only default values.
            var s = base.LoadSettings();
            if (s is null)
            {
                s = new ModuleSetting();
            }

            return s;
        }

        public override DBSettings ParseSettings(ModuleSetting ms)
        {

            // The configured value is a comma-separated list of type codes, and the split drops
            // empty entries, so "A,,B" queries for A and B.
            var types = ms.GetValue(SearchContractFieldTypeKey, "targets_from_database");
            IList<Guid> tmpids = null;
            if (!string.IsNullOrEmpty(types))
            {

                var typesArr = types.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                IList coFieldIds = this.SQLRunnerDao.ExcecuteList("select id_3108 from T3108_COFIELD where TYPE_3108 in (:types)", new Dictionary<string, object>
                {
                    {"types", typesArr}
                });

                // tmpids stays null when no types are configured or the query returns no rows, so
                // SearchContractFields ends up null rather than an empty list; rows that are not
                // valid Guids are skipped.
                if (coFieldIds != null && coFieldIds.Count > 0)
                {
                    tmpids = new List<Guid>();
                    foreach (object st in coFieldIds)
                    {
                        Guid ot = Guid.Empty;
                        if (Guid.TryParse(st.ToString(), out ot))
                        {
                            tmpids.Add(ot);
                        }
                    }
                }
            }

            var orgGK = ms.GetValue(SearchInstitutionDFGroupKey, "FULLTEXT_INSTITUTION");
            var orgK = ms.GetValue(SearchInstitutionDFKey, "MOBILE_SEARCH_INSTITUTION");
            var pGK = ms.GetValue(SearchPersonDFGroupKey, "FULLTEXT_PERSON");
            var pK = ms.GetValue(SearchPersonDFKey, "MOBILE_SEARCH_PERSON");

            // Reads the collation of the current database as text; it drives both SqlCollation and
            // the culture chosen below.
            var actualCollation = this.SQLRunnerDao.ExecuteScalar("select cast(DATABASEPROPERTYEX((SELECT db_name()),'collation') as nvarchar) as name", null).ToString();

            var orgDFVal = this.SQLRunnerDao.ExcecuteList("select id_0061 from T0060_DFGROUP g, T0061_DFITEM di where\r\n g.KEY_0060 = :groupkey and\r\n di.ID_0060_DFGROUP = g.ID_0060\r\n and di.KEY_0061 = :key", new Dictionary<string, object>
                {
                    {"groupkey", orgGK},
                    {"key", orgK}
                });
            var persDFVal = this.SQLRunnerDao.ExcecuteList("select id_0061 from T0060_DFGROUP g, T0061_DFITEM di where\r\n g.KEY_0060 = :groupkey and\r\n di.ID_0060_DFGROUP = g.ID_0060\r\n and di.KEY_0061 = :key", new Dictionary<string, object>
                {
                    {"groupkey", pGK},
                    {"key", pK}
                });

            var s = new DBSettings();
            //collation
            s.SqlCollation = actualCollation;

            Guid tmp = Guid.Empty;
            // Only the first returned DF item id is used; with no row or an unparsable value, the
            // property is left unset.
            if (orgDFVal != null && orgDFVal.Count > 0 && Guid.TryParse(orgDFVal[0].ToString(), out tmp))
            {
                s.InstitutionFullTextSearchDFValue = tmp;
            }
            tmp = Guid.Empty;
            if (persDFVal != null && persDFVal.Count > 0 && Guid.TryParse(persDFVal[0].ToString(), out tmp))
            {
                s.PersonFullTextSearchDFValue = tmp;
            }

            string cultureName = "cs-CZ";
            // Strips the sensitivity markers and underscores to form the Mapping key, matching
            // case-sensitively: for example, Czech_CI_AS becomes Czech__AS, then Czech__, then
            // Czech.
            var collName = s.SqlCollation.Replace("CS", "").Replace("CI", "").Replace("AI", "").Replace("AS", "").Replace("_", "");

            // TryGetValue writes null into cultureName when the key is missing, which is why the
            // fallback is assigned again here.
            if (!this.Mapping.TryGetValue(collName, out cultureName))
            {
                cultureName = "cs-CZ";
            }

            s.CultureName = cultureName;
            s.SearchOnlyInFTDFValue = ms.GetBoolValue(SearchOnlyInFTDFValueKey, false);
            s.SearchContractFields = tmpids;

            s.FullTextSearchContractFields = ms.GetIdListValue(FullTextSearchContractFields).ToList();

            return s;
        }
    }
}
