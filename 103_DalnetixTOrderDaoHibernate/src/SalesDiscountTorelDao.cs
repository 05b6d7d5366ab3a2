/*
 * Reads sales discount data through NHibernate criteria queries on the session from the
 * HibernateDao base class. One query returns active discount links whose parent discount is valid
 * on a given date, optionally for one template. The other returns the distinct key/value pairs of
 * discount profiles.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using NHibernate;
using NHibernate.Criterion;
using Dalnetix.Core.Domain;
using System.Linq;
using System.Linq.Expressions;
using NHibernate.Transform;
using NHibernate.SqlCommand;

namespace Dalnetix.TOrder.Dao.Hibernate
{
    public class SalesDiscountTorelDao:HibernateDao<SalesDiscountTorel>,ISalesDiscountTorelDao
    {
         


        public IList<SalesDiscountTorel> FindSpecialOffers(Guid? templateId, Guid? distributorId=null, Guid? productId=null,Guid? dfValue=null,DateTime? validdate=null)
        {

            // With no date given, today's date at midnight is used, with its kind set to UTC
            // rather than converted.
            if (!validdate.HasValue)
                validdate = DateTime.SpecifyKind(DateTime.Now.Date, DateTimeKind.Utc);

            ICriteria cw = DoGetSession().CreateCriteria<SalesDiscountTorel>();
            cw.Add(Restrictions.Where<SalesDiscountTorel>(x => x.Flag == ObjectState.Active));

            // Joins the parent discount and keeps links whose discount has no start date or starts
            // on or before the valid date, and has no end date or ends on or after it.
            cw.CreateCriteria("SalesDiscount").Add(

                Restrictions.Where<SalesDiscount>(
                x =>
                    (x.ValidFrom == null || x.ValidFrom <= DateTime.SpecifyKind(validdate.Value, DateTimeKind.Utc)) &&
                    (x.ValidTo == null || x.ValidTo >= DateTime.SpecifyKind(validdate.Value, DateTimeKind.Utc))));

            if (templateId.HasValue)
            {
                // Only links whose ToTemplate has this id are kept; with no templateId, links of
                // all templates are returned.
                cw.Add(Restrictions.Where<SalesDiscountTorel>(x => x.ToTemplate.Id == templateId.Value));
            }
            
            // The join to SalesDiscount can repeat a link row, and this transformer drops
            // duplicate root entities from the list.
            cw.SetResultTransformer(NHibernate.Transform.Transformers.DistinctRootEntity);

            

            return cw.List<SalesDiscountTorel>();
        }

        public IList<KeyValuePair<Guid, string>> GetSalesDiscountProfiles()
        {
            var c = DoGetSession().CreateCriteria<SalesDiscount>().AddActiveFlag();
            // Only active discounts that have a DfItem take part in the profile list.
            c.Add(Restrictions.IsNotNull(Projections.Property("DfItem")));

            var formsInFolder = Projections.Distinct(Projections.ProjectionList()
                .Add(Projections.Property("DfItem.Id"), "Key")
                .Add(Projections.Property("DfItemValue"), "Value")
                );
            // The constructor gets the projected values in list order, so Key must stay before
            // Value to match KeyValuePair's key and value parameters. Distinct means a repeated
            // pair of DfItem id and value appears once.
            c.SetProjection(formsInFolder)
            .SetResultTransformer(new AliasToBeanConstructorResultTransformer(typeof(KeyValuePair<Guid, string>).GetConstructors()[0]));
            return c.List<KeyValuePair<Guid, string>>();
        }
    }
}
