/*
 * Stores warehouse transaction files through the shared binary data strategy and keeps a matching
 * attachment record for each file. Save, Rename and Remove first resolve the attachment by its
 * guid, or create one from the related transaction id, then call the base storage and write the
 * attachment back. Files are placed under the root folder, in a subfolder per related transaction
 * when one is given. Search uses the base result first and only falls back to the attachments of
 * the related entity when the base returns null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.FileStorage;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Warehouse.Dao.Contract;
using Dalnetix.Warehouse.Dao.Contract.Domain;
using Dalnetix.Common.Dto.Helper;

namespace Dalnetix.Warehouse.Service.FileStorage
{
    public class WarehouseBinaryDataStrategy : BinaryDataStrategy
    {
        public IWarehouseTransactionAttachmentDao WarehouseTransactionAttachmentDao { get; set; }

        /// <summary>
        /// The attachment row is deleted before the stored file; when no attachment is found,
        /// DeleteAttachment skips it because a null fails the type check.
        /// </summary>
        public override void Remove(Guid guid, string p, FileInfoDto info)
        {
            var att = FindAttachment(guid);
            DeleteAttachment(att);
            base.Remove(guid, p, info);
        }

        protected override string GetFilePath(string guid, string p, FileInfoDto info)
        {
        
            // With a related id, files go into a per-transaction folder named by that id; the guid
            // is appended to the safe name in either case to avoid name clashes.
            p = ToSafeFileName(p);
            if (info != null)
            {
                if (info.RelatedId != null)
                {
                    string path = Path.Combine(info.RootFolder, info.RelatedId.Value.ToString());
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    return Path.Combine(path, p + "_" + guid);
                }
                return Path.Combine(info.RootFolder, p + "_" + guid);
            }
            else
                throw new ArgumentNullException("File info");
        }


        /// <summary>
        /// A null or empty id means a new file, so a fresh attachment is built from the related
        /// transaction; otherwise the existing attachment is loaded by parsing id as a Guid, which
        /// throws on a malformed id.
        /// </summary>
        public override void Save(string id, string fname, byte[] data, string mime, FileInfoDto cinfo)
        {
            var att = string.IsNullOrEmpty(id) ? CreateAttachment(cinfo) : FindAttachment(new Guid(id));
            base.Save(id, fname, data, mime, cinfo);
            // cinfo.Id is read only after base.Save has run; if it still has no value, reading
            // Value throws InvalidOperationException.
            att.BinaryDataId = cinfo.Id.Value;
            StoreAttachment(att);
        }

        public override void Rename(Guid id, string newName)
        {
            var att = FindAttachment(id);
            // The base storage is renamed by the attachment's BinaryDataId, not by the attachment
            // id passed in, so the two ids may differ.
            base.Rename(att.BinaryDataId, newName);
            att.Name = newName;
            StoreAttachment(att);
        }

        public override IList<FileDto> Search(FileSearchDto pFileSearchObject)
        {
            var result = base.Search(pFileSearchObject);
            if (result != null)
                return result;

            // Fallback path: collects the binary data ids of all attachments of the related entity
            // and loads those records as DTOs.
            if (pFileSearchObject.RelatedEntityId != null)
            {
                var ids = new List<Guid>();
                var att = WarehouseTransactionAttachmentDao.Search(pFileSearchObject.RelatedEntityId);
                ids.AddRange(att.Select(x => x.BinaryDataId).ToList());
                return BinaryDataDao.SearchByIds(ids).Select(x => x.CreateDto()).ToList();
            }
            
            // Null is returned both when the base search found nothing and when no related entity
            // id was given.
            return null;
        }

        private void StoreAttachment(Attachment att)
        {
            // Only an attachment whose runtime type is exactly WarehouseTransactionAttachment is
            // saved; it is unproxied first, and the saved id is copied back onto the caller's
            // object.
            if (Utils.IsExactly<WarehouseTransactionAttachment>(att))
            {
                var conAtt = Utils.InitializeAndUnproxy<WarehouseTransactionAttachment>(att);
                conAtt = WarehouseTransactionAttachmentDao.Save(conAtt);
                att.Id = conAtt.Id;
            }
            else
                throw new ArgumentException();
        }

        private static Attachment CreateAttachment(FileInfoDto cinfo)
        {
            // A new attachment must belong to a transaction, so a missing RelatedId is rejected
            // before anything is stored.
            if (cinfo.RelatedId == null)
            {
                throw new Exception("Invalid id");
            }
            var att = new WarehouseTransactionAttachment
            {
                WarehouseTransactionId = cinfo.RelatedId.Value,
                Name = ToSafeFileName(cinfo.Filename)
            };
            return att;
        }

        private Attachment FindAttachment(Guid guid)
        {
            return WarehouseTransactionAttachmentDao.FindById(guid);
        }

        private void DeleteAttachment(Attachment att)
        {
            if (att is WarehouseTransactionAttachment)
            {
                WarehouseTransactionAttachmentDao.Delete(att.Id);
            }
        }
    }
}
