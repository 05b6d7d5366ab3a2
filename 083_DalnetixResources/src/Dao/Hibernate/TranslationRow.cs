/*
 * Plain record for one translation row as read and written by TranslationDao.
 */
namespace Dalnetix.Resources.Dao.Hibernate;

public record TranslationRow(
    Guid Id,
    string Key,
    string Language,
    string Value);
