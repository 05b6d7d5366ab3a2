/*
 * Declares the data-access contract for InstitutionUnit entities, adding one lookup by institution
 * Guid to the generic IDao operations.
 */
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using FluentNHibernate.Mapping;
using NHibernate.Criterion;
using Dalnetix.Common.Domain;
using System;

namespace Dalnetix.Common.Dao.Hibernate
{
    public interface IInstitutionUnitDao : IDao<InstitutionUnit>
    {
        IList<InstitutionUnit> GetUnitsByInstitutionId(Guid instId);
    }
}
