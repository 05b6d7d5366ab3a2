/*
 * Declares one CatchmentPharmacy listing whose filters all default to null: person, institution,
 * cooperative person and institution, user, product group, date and relation type key. It also
 * takes getUserDetail, which is false by default.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
namespace Dalnetix.Common.Dao.Contract
{
    public interface ICatchmentPharmacyDao : IDao<CatchmentPharmacy>
    {
        IList<CatchmentPharmacy> CatchmentPharmaciesList
        (Guid? personId = null,
                  Guid? institutionId = null,
                  Guid? cooperativePersonId = null,
                  Guid? cooperativeInstitutionId = null,
                  Guid? userId = null,
                  Guid? productGroupId = null,
                  DateTime? date = null,
                  string relTypeKey = null,
                  bool getUserDetail = false);
    }
}
