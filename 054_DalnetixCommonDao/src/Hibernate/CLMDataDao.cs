/*
 * Fetches CLMData rows for one activity through an inner join to their active Definition. Find
 * narrows the match by optional definition keys and expects one row, while FindForPresentation
 * returns all rows of a presentation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate.SqlCommand;
using Dalnetix.Core.Dao;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using FluentNHibernate;
using NHibernate;
using NHibernate.Criterion;
using Spring.Data.NHibernate;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class CLMDataDao : HibernateDao<CLMData>, ICLMDataDao
    {
        public CLMData Find(string grpkey, string framekey, string questionkey, Guid actid)
        {
            var c = DoGetSession().CreateCriteria<CLMData>();
            c.Add(Restrictions.Where<CLMData>(x => x.Activity.Id == actid));

            // The association criteria inner-joins Definition, so restrictions added to d test
            // definition columns, and rows without a definition drop out.
            ICriteria d = c.CreateCriteria("Definition");
            d.Add(Restrictions.Eq("Flag", ObjectState.Active));
            // A null or empty key adds no filter, so with all three empty only the activity and
            // Flag conditions apply.
            if (!string.IsNullOrEmpty(grpkey))
                d.Add(Restrictions.Where<CLMDataDefinition>(x => x.GroupKey == grpkey));

            if (!string.IsNullOrEmpty(framekey))
                d.Add(Restrictions.Where<CLMDataDefinition>(x => x.FrameKey == framekey));

            if (!string.IsNullOrEmpty(questionkey))
                d.Add(Restrictions.Where<CLMDataDefinition>(x => x.QuestionKey == questionkey));

            // UniqueResult gives null when nothing matches and throws when more than one row is
            // left.
            return c.UniqueResult<CLMData>();
        }

        public IList<CLMData> FindForPresentation(Guid presid, Guid actid)
        {
            var c = DoGetSession().CreateCriteria<CLMData>();
            c.Add(Restrictions.Where<CLMData>(x => x.Activity.Id == actid));

            ICriteria d = c.CreateCriteria("Definition");
            d.Add(Restrictions.Eq("Flag", ObjectState.Active));
            d.Add(Restrictions.Where<CLMDataDefinition>(x => x.Presentation.Id == presid));

            return c.List<CLMData>();
        }
    }
}
