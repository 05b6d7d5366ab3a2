/*
 * Password expiration contract adding single-record lookups by user and type id, or by a reset
 * token Guid.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IPasswordExpirationDao: IDao<PasswordExpiration>
	{
		PasswordExpiration FindByUserAndType(User user, Guid typeId);
		PasswordExpiration FindPassworResetToken(Guid token);
	}
}
