/*
 * Reads and writes translation rows with raw SQL against T0040_TRANSLATION rather than through the
 * entity mapping. Most reads skip rows whose FLAG_0040 is 'D'; GetRow does not apply that filter.
 * SearchKeys returns one page of distinct keys, RowsForKeys then loads every language row for
 * those keys, and ToRows turns each result array into a TranslationRow. Writes go through save and
 * delete stored procedures that also receive the changing user.
 */
using System.Text;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Resources.Domain;
using NHibernate;

namespace Dalnetix.Resources.Dao.Hibernate;

public interface ITranslationDao
{
    IList<string> SearchKeys(string text, IList<string> missingIn, int skip, int take);
    IList<TranslationRow> RowsForKeys(IList<string> keys);
    IList<string> Languages();
    TranslationRow GetRow(Guid id);
    TranslationRow FindRow(string key, string language);
    bool KeyExists(string key);
    void SaveRow(TranslationRow row, string changeUser);
    void DeleteRow(Guid id, string changeUser);
}

public class TranslationDao : HibernateDao<Translation>, ITranslationDao
{
    private const string Columns = "ID_0040, KEY_0040, LANGUAGE_0040, VALUE_0040";

    // Paged key search with optional free text and missing-language filters. One row per
    // key, deleted rows are skipped. Sorting is by key, paging is done in the query.
    public IList<string> SearchKeys(string text, IList<string> missingIn, int skip, int take)
    {
        var hasText = !string.IsNullOrWhiteSpace(text);
        var hasMissing = missingIn != null && missingIn.Count > 0;

        var inner = new StringBuilder("select k.KEY_0040 from (select KEY_0040");

        if (hasText)
        {
            // Taking max over the group yields HIT 1 when any row of the key matches the pattern
            // in either its key or its value.
            inner.Append(", max(case when KEY_0040 like :q escape '\\' or VALUE_0040 like :q escape '\\' then 1 else 0 end) as HIT");
        }

        if (hasMissing)
        {
            // Counts the distinct requested languages that have a non-empty value for this key.
            inner.Append(", count(distinct case when LANGUAGE_0040 in (:langs) and isnull(VALUE_0040, '') <> '' then LANGUAGE_0040 end) as CNT");
        }

        // The 1 = 1 lets each optional filter be appended with a plain "and".
        inner.Append(" from T0040_TRANSLATION where FLAG_0040 <> 'D' group by KEY_0040) k where 1 = 1");

        if (hasText)
        {
            inner.Append(" and k.HIT = 1");
        }

        if (hasMissing)
        {
            // A key passes when it lacks at least one requested language: with de and fr requested
            // and only de filled, CNT is 1, which is less than 2.
            inner.Append(" and k.CNT < :langCount");
        }

        inner.Append(" order by k.KEY_0040 offset :skip rows fetch next :take rows only");

        var query = DoGetSession().CreateSQLQuery(inner.ToString());

        if (hasText)
        {
            // Trimmed text is wrapped in % so it matches anywhere in the key or value.
            query.SetString("q", "%" + EscapeLike(text.Trim()) + "%");
        }

        if (hasMissing)
        {
            // Duplicates are dropped so that langCount is the number of distinct names passed in
            // the list.
            var languages = missingIn.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            query.SetParameterList("langs", languages);
            query.SetInt32("langCount", languages.Count);
        }

        query.SetInt32("skip", skip);
        // One key more than take is fetched, so a result longer than take shows that further keys
        // follow.
        query.SetInt32("take", take + 1);

        return query.List<string>();
    }

    public IList<TranslationRow> RowsForKeys(IList<string> keys)
    {
        // Empty or null input returns an empty list without running a query with an empty IN list.
        if (keys == null || keys.Count == 0)
        {
            return new List<TranslationRow>();
        }

        var rows = DoGetSession().CreateSQLQuery(
            $"select {Columns} from T0040_TRANSLATION where FLAG_0040 <> 'D' and KEY_0040 in (:keys)")
            .SetParameterList("keys", keys)
            .List<object[]>();

        return ToRows(rows);
    }

    public IList<string> Languages()
    {
        return DoGetSession().CreateSQLQuery(
            "select distinct LANGUAGE_0040 from T0040_TRANSLATION where FLAG_0040 <> 'D' order by LANGUAGE_0040")
            .List<string>();
    }

    public TranslationRow GetRow(Guid id)
    {
        var rows = DoGetSession().CreateSQLQuery(
            $"select {Columns} from T0040_TRANSLATION where ID_0040 = :id")
            .SetGuid("id", id)
            .List<object[]>();

        // Returns null when no row has this id.
        return ToRows(rows).FirstOrDefault();
    }

    public TranslationRow FindRow(string key, string language)
    {
        var rows = DoGetSession().CreateSQLQuery(
            $"select {Columns} from T0040_TRANSLATION where FLAG_0040 <> 'D' and KEY_0040 = :key and LANGUAGE_0040 = :lang")
            .SetString("key", key)
            .SetString("lang", language)
            .List<object[]>();

        return ToRows(rows).FirstOrDefault();
    }

    public bool KeyExists(string key)
    {
        return DoGetSession().CreateSQLQuery(
            "select count(*) from T0040_TRANSLATION where FLAG_0040 <> 'D' and KEY_0040 = :key")
            .SetString("key", key)
            .UniqueResult<int>() > 0;
    }

    public void SaveRow(TranslationRow row, string changeUser)
    {
        DoGetSession().CreateSQLQuery(
            "exec proc_T0040_TRANSLATION_save @ID_0040=:id, @KEY_0040=:key, @VALUE_0040=:value, @LANGUAGE_0040=:lang, @CHANGEUSER_0001=:user")
            .SetGuid("id", row.Id)
            .SetString("key", row.Key)
            .SetString("value", row.Value ?? string.Empty)
            .SetString("lang", row.Language)
            .SetString("user", changeUser)
            .ExecuteUpdate();
    }

    public void DeleteRow(Guid id, string changeUser)
    {
        DoGetSession().CreateSQLQuery(
            "exec proc_T0040_TRANSLATION_delete @ID_0040=:id, @CHANGEUSER_0001=:user")
            .SetGuid("id", id)
            .SetString("user", changeUser)
            .ExecuteUpdate();
    }

    /// <summary>
    /// Array positions follow the order in Columns: id, key, language, value. Value is read with
    /// as, so a database null stays null.
    /// </summary>
    private static IList<TranslationRow> ToRows(IList<object[]> rows)
    {
        return rows.Select(r => new TranslationRow(
            (Guid)r[0],
            (string)r[1],
            (string)r[2],
            r[3] as string)).ToList();
    }

    // Escapes %, _ and [ so a free text search matches the literal characters, combined
    // with the escape '\' clause in SQL.
    private static string EscapeLike(string s)
    {
        // Backslash is escaped first so that the backslashes added afterwards are not doubled:
        // 50%_a becomes 50\%\_a.
        return s.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_").Replace("[", "\\[");
    }
}
