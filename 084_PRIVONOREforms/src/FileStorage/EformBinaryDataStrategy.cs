/*
 * Renames stored binary data, and also accepts an attachment id. When no binary data has the given
 * id, the attachment with that id is renamed and saved.
 */
using System;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.FileStorage;

namespace PRIVONOR.Eforms.FileStorage
{

    public class EformBinaryDataStrategy : BinaryDataStrategy
    {

        public ICoAttachmentDao CoAttachmentDao { set; get; }

        public override void Rename(Guid id, string newName)
        {
            Guid newId = id;
            BinaryData currentBinaryData = BinaryDataDao.Find(id);
            if (currentBinaryData == null)
            {
                CoAttachment ca = CoAttachmentDao.Find(id);
                ca.Name = newName;
                CoAttachmentDao.Save(ca);
                // The base rename then runs on the attachment's binary data id instead of the id
                // passed in.
                newId = ca.BinaryDataId;
            }
            base.Rename(newId, newName);
        }

    }
}
