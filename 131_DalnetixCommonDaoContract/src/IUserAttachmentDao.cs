/*
 * User attachment contract with Search over nullable user and attachment type ids.
 */
using System;
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IUserAttachmentDao : IDao<UserAttachment>
	{
		IList<UserAttachment> Search(Guid? userId, Guid? attachmentType);
	}
}
