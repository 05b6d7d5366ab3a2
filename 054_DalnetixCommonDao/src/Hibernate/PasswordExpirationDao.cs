/*
 * Fetches single active password-expiration records, either by user plus expiration type or by
 * password-reset token.
 */
using Dalnetix.Core.Domain;
using NHibernate.Type;
using NHibernate;
using System;
using NHibernate.Criterion;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate;

public class PasswordExpirationDao : HibernateDao<PasswordExpiration>, IPasswordExpirationDao
{
    /// <summary>
    /// Finds the password expiration by user and type.
    /// </summary>
    /// <param name="user">The user.</param>
    /// <param name="typeid">The typeid.</param>
    public PasswordExpiration FindByUserAndType(User user, Guid typeid)
    {
        // CreateCriteria("Type") moves to a sub-criteria on the Type association, so the Id
        // restriction after it tests the type, not the expiration. UniqueResult still returns the
        // root PasswordExpiration, or null when nothing matches.
        PasswordExpiration pe = this.DoGetSession(true).CreateCriteria<PasswordExpiration>()
                                .Add(Restrictions.Eq("User", user))
                                .Add(Restrictions.Eq("Flag", ObjectState.Active))
                                .CreateCriteria("Type")
                                .Add(Restrictions.Where<DramerexType>(x => x.Id == typeid))
                                .UniqueResult<PasswordExpiration>();


        return pe;
    }


    public PasswordExpiration FindPassworResetToken(Guid token)
    {
        // Only active records match, so a token on a record that is no longer Active resolves to
        // null. More than one active match makes UniqueResult throw.
        PasswordExpiration pe = this.DoGetSession(true).CreateCriteria<PasswordExpiration>()
                                .Add(Restrictions.Eq("PasswordResetToken", token))
                                .Add(Restrictions.Eq("Flag", ObjectState.Active))
                                .UniqueResult<PasswordExpiration>();


        return pe;
    }

}
