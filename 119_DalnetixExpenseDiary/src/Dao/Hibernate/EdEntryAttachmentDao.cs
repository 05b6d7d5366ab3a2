/*
 * Queries entry attachments and always limits them to rows whose Flag is ObjectState.Active,
 * looking them up either by binary data id or by optional entry and type filters.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.ExpenseDiary.Dao.Contract;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using NHibernate.Criterion;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate
{
  public class EdEntryAttachmentDao : HibernateDao<EdEntryAttachment>, IEdEntryAttachmentDao
  {
    public EdEntryAttachment FindByAttId(Guid id)
    {
      var crit = DoGetSession().CreateCriteria<EdEntryAttachment>();
      crit.Add(Restrictions.Eq("Flag", ObjectState.Active));
      crit.Add(Restrictions.Eq("BinaryDataId", id));

      // NHibernate's UniqueResult gives null when nothing matches and throws when more than one
      // active row has this binary data id.
      return crit.UniqueResult<EdEntryAttachment>();
    }

    public IList<EdEntryAttachment> Search(Guid? edid, string typeKey = null)
    {
      var crit = DoGetSession().CreateCriteria<EdEntryAttachment>();
      crit.Add(Restrictions.Eq("Flag", ObjectState.Active));
      // A null edid adds no entry filter, so the search covers the active attachments of every
      // entry.
      if (edid.HasValue)
      {
        crit.Add(Restrictions.Eq("EdEntry.Id", edid.Value));
      }
      if (typeKey != null)
      {
        // The alias joins the Type association so that the next restriction can test its Key.
        crit.CreateAlias("Type", "Type");
        crit.Add(Restrictions.Eq("Type.Key", typeKey));
      }

      return crit.List<EdEntryAttachment>();
    }


  }
}
