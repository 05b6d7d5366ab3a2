/*
 * Finds contract templates and the roles allowed to use them. Find delegates to a named query with
 * state, type, manufacturer and role parameters, FindContractTemplateByName matches an active
 * template by exact name, and GetRolesForTemplate reads template state rights for a template and
 * contract type, then keeps only those of one state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;
using Dalnetix.StateMachine.Domain;
using NHibernate.Criterion;
using NHibernate.Transform;

namespace Dalnetix.Contract.Dao.Hibernate
{
    public class ContractTemplateDao : HibernateDao<ContractTemplate>, IContractTemplateDao
    {
        /// <summary>
        /// The role ids are passed as one semicolon-joined string, so the named query must split
        /// roleList itself; an empty roleIds gives an empty string. manufacturerId may be null.
        /// </summary>
        public IList<ContractTemplate> Find(Guid stateId, Guid typeId, Guid? manufacturerId, IEnumerable<Guid> roleIds)
        {
            return DoGetSession()
                .GetNamedQuery("ListContractTemplatesByRolesAndStates")
                .SetParameter("stateId", stateId)
                .SetParameter("typeId", typeId)
                .SetParameter("manufacturerId", manufacturerId)
                .SetParameter("roleList", String.Join(";", roleIds))
                .List<ContractTemplate>();
        }

        public ContractTemplate FindContractTemplateByName(string wordTemplate)
        {
            var crit = DoGetSession().CreateCriteria<ContractTemplate>().AddActiveFlag();
            crit.Add(Restrictions.Where<ContractTemplate>(ct => ct.Name == wordTemplate));
            // Only the first active template with that exact name is returned, or null if none.
            return crit.List<ContractTemplate>().FirstOrDefault();
        }

        public IList<Role> GetRolesForTemplate(Guid templateId, Guid stateId, Guid typeId)
        {
            // Template and type are filtered in the database; the state filter runs in memory on
            // the projected StateRight objects. Roles are not de-duplicated, so two rights of the
            // same role both add it.
            var check = DoGetSession()
                .CreateCriteria<ContractTemplateStateRight>().Add(
                Restrictions.Conjunction()
                    .Add(Restrictions.Where<ContractTemplateStateRight>(ct => ct.Template.Id == templateId))
                    .Add(Restrictions.Where<ContractTemplateStateRight>(ct => ct.CoType.Id == typeId)))
                .SetProjection(Projections.Property<ContractTemplateStateRight>(ct => ct.StateRight))
                .List<StateRight>()
                .Where(sr => sr.State.Id == stateId)
                .Select(sr => sr.Role).ToList();
            return check;
        }
    }
}
