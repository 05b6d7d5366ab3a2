/*
 * Extends binary storage so that each stored file is also tied to an attachment record of an
 * institution or a person. Save, Rename and Remove first find the attachment by the given id, or
 * create one on a first save. They then let the base class handle the BinaryData record and disk
 * files, and finally update or delete the attachment. Attachments may be NHibernate proxies, so
 * their real class is read with NHibernateUtil.GetClass before the person or institution DAO is
 * chosen. Search adds lookup of all files attached to a related entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.ET;
using NHibernate;

namespace Dalnetix.Common.Service.FileStorage
{
    public class ContactBinaryDataStrategy : BinaryDataStrategy
    {
        public IPersonAttachmentDao PersonAttachmentDao { get; set; }
        public IInstitutionAttachmentDao InstitutionAttachmentDao { get; set; }
        public IInstitutionDao InstitutionDao { get; set; }
        public IPersonDao PersonDao { get; set; }
        public ISecurityService SecurityService { get; set; }

        /// <summary>
        /// The attachment is removed before the base deletes the BinaryData record and thumbnail
        /// under the same guid. A guid with no attachment still reaches the base.
        /// </summary>
        public override void Remove(Guid guid, string p, FileInfoDto info)
        {
            var att = this.FindAttachment(guid);
            this.DeleteAttachment(att);
            base.Remove(guid, p, info);
        }

        /// <summary>
        /// The attachment is prepared before base.Save because base.Save fills cinfo.Id, which is
        /// then written into att.BinaryDataId. A new save needs cinfo.RelatedId, or
        /// CreateAttachment throws before anything is stored. An attachment of neither subclass is
        /// not persisted by StoreAttachment.
        /// </summary>
        public override void Save(string id, string fname, byte[] data, string mime, FileInfoDto cinfo)
        {
            Attachment att = string.IsNullOrEmpty(id) ? CreateAttachment(cinfo) : this.FindAttachment(new Guid(id));
            base.Save(id, fname, data, mime, cinfo);
            if (att == null)
            {
                return;
            }

            att.BinaryDataId = cinfo.Id.Value;
            this.StoreAttachment(att);
        }

        /// <summary>
        /// With a matching attachment, the BinaryData record it points to is renamed and the
        /// attachment's Name follows. Without one, id is taken as a BinaryData id.
        /// </summary>
        public override void Rename(Guid id, string newName)
        {
            var att = this.FindAttachment(id);
            if (att == null)
            {
                base.Rename(id, newName);
                return;
            }

            base.Rename(att.BinaryDataId, newName);

            var t = NHibernateUtil.GetClass(att);
            if (t == typeof (PersonAttachment))
            {
                var personAtt = att.InitializeAndUnproxy<PersonAttachment>();
                personAtt.Name = newName;
                this.PersonAttachmentDao.Save(personAtt);
            }
            else if (t == typeof (InstitutionAttachment))
            {
                var institutionAtt = att.InitializeAndUnproxy<InstitutionAttachment>();
                institutionAtt.Name = newName;
                this.InstitutionAttachmentDao.Save(institutionAtt);
            }
        }

        /// <summary>
        /// A search by Id is answered by the base. Otherwise files are collected from the person
        /// and institution attachments of RelatedEntityId. A search with neither field throws
        /// NotImplementedException.
        /// </summary>
        public override IList<FileDto> Search(FileSearchDto pFileSearchObject)
        {
            var res = base.Search(pFileSearchObject);
            if (res != null)
            {
                return res;
            }

            if (pFileSearchObject.RelatedEntityId != null)
            {
                var result = new List<Guid>();

                DataOwnerInfo doi = null;
                // The non-short-circuit | makes both rights be evaluated. If either is granted,
                // both DAO searches receive a DataOwnerInfo watching the current user with both
                // role ids; otherwise they receive null.
                if (SecurityService.EnsureRightsAreEvaluated("All.PersonDetail.ViewAttachments", SecurityService.CurrentUser.Id) |
                    SecurityService.EnsureRightsAreEvaluated("All.InstitutionDetail.ViewAttachments", SecurityService.CurrentUser.Id))
                {
                    var id = SecurityService.CurrentUser.Id;
                    doi =
                        DataOwnerInfo.Watching(id).WithRole(Roles.ET["All.PersonDetail.ViewAttachments"]?.Id)
                            .WithRole(Roles.ET["All.InstitutionDetail.ViewAttachments"]?.Id);
                }

                var personAtt = this.PersonAttachmentDao.Search(pFileSearchObject.RelatedEntityId, null, doi);
                var insAtt = this.InstitutionAttachmentDao.Search(pFileSearchObject.RelatedEntityId, doi);

                result.AddRange(personAtt.Select(x => x.BinaryDataId).ToList());
                result.AddRange(insAtt.Select(x => x.BinaryDataId).ToList());

                var idsel = this.BinaryDataDao.SearchByIds(result);

                return idsel.Select(x => x.CreateDto()).ToList();
            }

            throw new NotImplementedException();
        }

        #region Helper methods

        /// <summary>
        /// For the two subclasses, the saved entity's Id is copied back onto att and true is
        /// returned. A plain Attachment returns false and nothing is saved.
        /// </summary>
        private bool StoreAttachment(Attachment att)
        {
            var t = NHibernateUtil.GetClass(att);
            if (t == typeof (PersonAttachment))
            {
                var patt = this.PersonAttachmentDao.Save(att.InitializeAndUnproxy<PersonAttachment>());
                att.Id = patt.Id;
                return true;
            }
            else if (t == typeof(InstitutionAttachment))
            {
                var patt = this.InstitutionAttachmentDao.Save(att.InitializeAndUnproxy<InstitutionAttachment>());
                att.Id = patt.Id;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Institutions are checked before persons for the related id. If neither matches, the
        /// result is a plain Attachment, which StoreAttachment does not save. A QnrResultId becomes
        /// a StdQnrResult reference built from the id alone.
        /// </summary>
        private Attachment CreateAttachment(FileInfoDto cinfo)
        {
            // load reference to qnr result if present
            if (cinfo.RelatedId == null)
            {
                throw new ArgumentNullException("RelatedId");
            }

            var stdQnrResult = cinfo.QnrResultId == null ? null : new StdQnrResult(cinfo.QnrResultId.Value);

            Attachment att;

            // try institution first
            var ins = this.InstitutionDao.Find(cinfo.RelatedId.Value);
            if (ins != null)
            {
                att = new InstitutionAttachment()
                      {
                          InstitutionId = ins.Id, 
                          StdQnrResult = stdQnrResult, 
                          OwnerId = this.SecurityService.CurrentUser.Id
                      };
            }
            else
            {
                // person not institution
                var per = this.PersonDao.Find(cinfo.RelatedId.Value);
                if (per != null)
                {
                    att = new PersonAttachment()
                          {
                              PersonId = per.Id,
                              StdQnrResult = stdQnrResult,
                              OwnerId = this.SecurityService.CurrentUser.Id
                          };
                }
                else
                {
                    att = new Attachment();
                }
            }

            att.Name = cinfo.Filename;
            return att;
        }

        /// <summary>
        /// Person attachments are searched before institution ones; null means neither holds the
        /// id.
        /// </summary>
        private Attachment FindAttachment(Guid guid)
        {
            Attachment att = this.PersonAttachmentDao.FindByAttId(guid);
            if (att == null)
            {
                att = this.InstitutionAttachmentDao.FindByAttId(guid);
            }

            return att;
        }

        /// <summary>
        /// Any attachment that is not a PersonAttachment is deleted through the institution DAO;
        /// null is ignored.
        /// </summary>
        private void DeleteAttachment(Attachment att)
        {
            if (att != null)
            {
                if (NHibernateUtil.GetClass(att) == typeof (PersonAttachment))
                {
                    this.PersonAttachmentDao.Delete(att.Id);
                }
                else
                {
                    this.InstitutionAttachmentDao.Delete(att.Id);
                }
            }
        }

        #endregion
    }
}
