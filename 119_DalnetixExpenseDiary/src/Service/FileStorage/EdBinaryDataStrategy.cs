/*
 * Extends the base binary storage so each stored file has a matching expense entry attachment
 * record. Save creates the record or updates an existing one, Rename and Remove first look the
 * record up, and Search can list the files attached to an entry. The base class does the actual
 * binary work, and each override wraps it with the attachment DAO calls. Rename addresses the
 * binary data through the record's BinaryDataId, not the id it receives.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.FileStorage;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.ExpenseDiary.Dao.Contract;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using NHibernate;

namespace Dalnetix.ExpenseDiary.Service.FileStorage
{
    public class EdBinaryDataStrategy : BinaryDataStrategy
    {

        public IEdEntryAttachmentDao EdEntryAttachmentDao { get; set; }
        public IEdEntryDao EdEntryDao { get; set; }

        public override void Remove(Guid guid, string p, FileInfoDto info)
        {
            var att = FindAttachment(guid);
            DeleteAttachment(att);
            base.Remove(guid, p, info);
        }

        public override void Save(string id, string fname, byte[] data, string mime, FileInfoDto cinfo)
        {
            // An empty id means a new file, so a new attachment is built for the related entry;
            // otherwise the existing record is looked up by id.
            Attachment att = string.IsNullOrEmpty(id) ? CreateAttachment(cinfo) : FindAttachment(new Guid(id));
            // cinfo.Id.Value is read only after base.Save has run, and it throws if the id is
            // still null at that point.
            base.Save(id, fname, data, mime, cinfo);
            att.Name = cinfo.Filename;
            att.BinaryDataId = cinfo.Id.Value;
            StoreAttachment(att);
        }

        public override void Rename(Guid id, string newName)
        {
            var att = FindAttachment(id);
            base.Rename(att.BinaryDataId, newName);
            att.Name = newName;
            StoreAttachment(att);
        }

        public override IList<FileDto> Search(FileSearchDto pFileSearchObject)
        {
            // A non-null base result wins; only a null one falls through to the lookup of
            // attachments by related entry.
            var result = base.Search(pFileSearchObject);
            if (result != null)
                return result;

            if (pFileSearchObject.RelatedEntityId.HasValue)
            {
                var ids = new List<Guid>();

                var atts = EdEntryAttachmentDao.Search(pFileSearchObject.RelatedEntityId);
                ids.AddRange(atts.Select(x => x.BinaryDataId).ToList());

                return BinaryDataDao.SearchByIds(ids).Select(x => x.CreateDto()).ToList();
            }
            else
                throw new NotImplementedException();
        }


        private void StoreAttachment(Attachment att)
        {
            // A record is saved only when its real class, seen through any NHibernate proxy, is
            // EdEntryAttachment; the saved id is then copied back onto the passed object.
            if (NHibernateUtil.GetClass(att) == typeof(EdEntryAttachment))
            {
                EdEntryAttachment a = Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<EdEntryAttachment>(att);
                a = EdEntryAttachmentDao.Save(a);
                att.Id = a.Id;
            }
        }

        private Attachment CreateAttachment(FileInfoDto cinfo)
        {
            // Throws ArgumentNullException when there is no related id and ArgumentException when
            // no entry has that id, so no orphan attachment is built.
            if (!cinfo.RelatedId.HasValue)
                throw new ArgumentNullException("RelatedId");
            var entry = EdEntryDao.Find(cinfo.RelatedId.Value);
            if (entry != null)
            {
                var att = new EdEntryAttachment() { EdEntry = entry, Name = cinfo.Filename };
                return att;
            }
            else
                throw new ArgumentException("Invalid id");
        }

        private Attachment FindAttachment(Guid guid)
        {
            return EdEntryAttachmentDao.FindByAttId(guid);
        }

        private void DeleteAttachment(Attachment att)
        {
            EdEntryAttachmentDao.Delete(att.Id);
        }
    }
}
