/*
 * Stores note attachments by pairing each binary file with a NoteAttachment record kept through
 * INoteAttachmentDao. Save creates or loads the record, lets the base strategy store the bytes,
 * then links the record to the stored data and persists it. Remove deletes the record, the file
 * and its thumbnail, and Rename renames both the data and the record. Search falls back to finding
 * attachments by related entity, passing ownership info when the current user's view-attachments
 * right check returns true.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.ET;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Dalnetix.Common.Service.FileStorage
{
    public class NoteBinaryDataStrategy : BinaryDataStrategy
    {
        private INoteAttachmentDao di;

        public NoteBinaryDataStrategy(INoteAttachmentDao dao)
        {
            this.di = dao;
        }

        public ISecurityService SecurityService { get; set; }
        public override void Remove(Guid guid, string p, FileInfoDto info)
        {
            var attached = di.FindByAttId(guid);

            // The path depends on the attachment's name, so it is built before the record is
            // deleted.
            var filepath = GetFilePath(guid.ToString(), attached.Name, info);

            di.Delete(attached.Id);

            File.Delete(filepath);
            File.Delete($"{filepath}.thumbnail");
        }

        public override void Save(string id, string fname, byte[] data, string mime, FileInfoDto info)
        {
            var att = string.IsNullOrEmpty(id) ? CreateAttachment(info) : di.FindByAttId(new Guid(id));

            // info.Id is read after this call, so it must hold a value by then or .Value throws.
            base.Save(id, fname, data, mime, info);

            att.BinaryDataId = info.Id.Value;
            if (string.IsNullOrEmpty(att.Name))
            {
                att.Name = fname;
            }

            StoreAttachment(att);
        }
        public override void Rename(Guid id, string newName)
        {
            var attached = di.FindByAttId(id);
            // The base strategy is keyed by the binary data id, not by the attachment id passed
            // in.
            base.Rename(attached.BinaryDataId, newName);
            attached.Name = newName;
            StoreAttachment(attached);
        }
        public override IList<FileDto> Search(FileSearchDto pFileSearchObject)
        {
            var rel = base.Search(pFileSearchObject);
            // A non-null base result wins, even when it is empty.
            if (rel != null)
            {
                return rel;
            }

            if (pFileSearchObject.RelatedEntityId.HasValue)
            {
                var attachments = new List<Guid>();

                DataOwnerInfo info = null;
                if (SecurityService.EnsureRightsAreEvaluated("All.Note.ViewAttachments", SecurityService.CurrentUser.Id))
                {
                    info = DataOwnerInfo.Watching(SecurityService.CurrentUser.Id).WithRole(Roles.ET["All.Note.ViewAttachments"]?.Id);
                }
                // info stays null when the rights check returns false.
                var attachment = di.Search(pFileSearchObject.RelatedEntityId, info);

                attachments.AddRange(attachment.Select(x => x.BinaryDataId).ToList());

                return BinaryDataDao.SearchByIds(attachments).Select(x => x.CreateDto()).ToList();
            }
            return new List<FileDto>();
        }

        private Common.Domain.Attachment CreateAttachment(FileInfoDto info)
        {
            // A new attachment needs RelatedId as its note id.
            if (!info.RelatedId.HasValue)
            {
                throw new ArgumentNullException("RelatedId/NoteId");
            }

            return new NoteAttachment()
            {
                Note = new Note() { Id = info.RelatedId.Value }
            };
        }
        private void StoreAttachment(Domain.Attachment att)
        {
            // Only records whose unproxied class is NoteAttachment are saved; any other attachment
            // type is left unstored.
            if (NHibernate.NHibernateUtil.GetClass(att) == typeof(NoteAttachment))
            {
                var v = Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<NoteAttachment>(att);
                v = di.Save(v);
                // Copies the saved id back onto the object the caller holds.
                att.Id = v.Id;
            }
        }
    }
}
