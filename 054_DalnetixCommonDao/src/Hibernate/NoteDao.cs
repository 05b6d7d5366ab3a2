/*
 * Queries active notes whose IdNo1 contains a given text, optionally narrowed by note type. The
 * three-argument overload runs two separate queries, one over person notes and one over
 * institution notes, each with the same text and type filters plus an optional target id, and
 * joins their results into one list. Every query uses the session from the inherited
 * DoGetSession(true).
 */
using System;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Dalnetix.Core.Domain;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate;

public class NoteDao : HibernateDao<Note>, INoteDao
{
    /// <summary>
    /// Finds the notes matching the specified extid.
    /// </summary>
    /// <param name="extid">The extid.</param>
    /// <param name="typeid">The typeid.</param>
    public IList<Note> Find(string extid, Guid? typeid)
    {
        ICriteria pd = DoGetSession(true).CreateCriteria<Note>();
        pd.Add(Restrictions.Eq("Flag", ObjectState.Active));
        // MatchMode.Anywhere makes this a substring match, so extid "12" matches an IdNo1 of
        // "A123".
        pd.Add(Restrictions.On<Note>(x => x.IdNo1).IsLike(extid,
            NHibernate.Criterion.MatchMode.Anywhere));
        // With a null typeid no type filter is added, and notes of all types are returned.
        if (typeid.HasValue)
        {
            pd.Add(Restrictions.Where<Note>(x => x.NoteType.Id == typeid.Value));
        }
        return pd.List<Note>();
    }

    /// <summary>
    /// Finds the specified ext id.
    /// </summary>
    /// <param name="extid">The ext id.</param>
    /// <param name="typeid">The typeid.</param>
    /// <param name="targetid">The targetid.</param>
    public IList<Note> Find(string extid, Guid? typeid, Guid? targetid)
    {
        // Typed as Note so it can hold both the PersonNote and the InstitutionNote results.
        List<Note> lt = new List<Note>();
        ICriteria pd = DoGetSession(true).CreateCriteria<PersonNote>();
        pd.Add(Restrictions.Eq("Flag", ObjectState.Active));
        
        pd.Add(Restrictions.On<PersonNote>(x => x.IdNo1).IsLike(extid,
            NHibernate.Criterion.MatchMode.Anywhere));
        if (typeid.HasValue)
        {
            pd.Add(Restrictions.Where<PersonNote>(x => x.NoteType.Id == typeid.Value));
        }
        if (targetid.HasValue)
        {
            pd.Add(Restrictions.Where<PersonNote>(x => x.Person.Id == targetid.Value));
        }
        // Person notes come first and institution notes follow; nothing removes duplicates between
        // the two lists.
        lt.AddRange(pd.List<PersonNote>());

        // A fresh criteria replaces the first one, so none of the PersonNote restrictions carry
        // over.
        pd = DoGetSession(true).CreateCriteria<InstitutionNote>();
        pd.Add(Restrictions.Eq("Flag", ObjectState.Active));
        
        pd.Add(Restrictions.On<InstitutionNote>(x => x.IdNo1).IsLike(extid,
            NHibernate.Criterion.MatchMode.Anywhere));
        if (typeid.HasValue)
        {
            pd.Add(Restrictions.Where<InstitutionNote>(x => x.NoteType.Id == typeid.Value));
        }
        if (targetid.HasValue)
        {
            // The same targetid is compared with Institution.Id here and with Person.Id above.
            pd.Add(Restrictions.Where<InstitutionNote>(x => x.Institution.Id == targetid.Value));
        }
        lt.AddRange(pd.List<InstitutionNote>());

        return lt;
    }
}
