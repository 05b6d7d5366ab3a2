/*
 * Keeps order attachment records with no file store of its own. Get always returns null. Save and
 * Rename only set the ToAttachment record name, Remove deletes the record if it exists, and Search
 * lists a related entity's attachments built from record fields alone. The binary data id of a new
 * record comes from info.Id supplied by the caller, and the record is linked to the ToInstance
 * named by info.RelatedId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.FileStorage;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using NHibernate;
using Spring.Util;

namespace Dalnetix.TOrder.Service.FileStorage
{
  /// <summary>
  /// Tsz bizonylati állományok szolgáltatója.
  /// </summary>
  public class WinOrderBinaryDataStrategy : IStorageStrategy
  {
    public IToAttachmentDao ToAttachmentDao { get; set; }

    public IToInstanceDao ToInstanceDao { get; set; }

    public void Remove(Guid guid, string p, FileInfoDto info)
    {
      var att = this.ToAttachmentDao.FindByAttId(guid);
      // An unknown attachment id is silently ignored.
      if (att != null)
        this.ToAttachmentDao.Delete(att.Id); 
    }

    /// <summary>
    ///  Nem tölthető be a dokumentum. Nincs saját fájlrendszer
    /// </summary>
    public byte[] Get(string id, string fname, string mime, FileInfoDto info)
    {
      return null;
    }

    public void Save(string id, string fname, byte[] data, string mime, FileInfoDto info)
    {
      // The attachment is either the one found for id or, if none is found,
      // a new ToAttachment for info.RelatedId.
      Attachment att = null;
      if (!string.IsNullOrEmpty(id))
      {
        // A malformed id makes the Guid constructor throw a FormatException. An id with no
        // matching record leads to a new attachment, not an error.
        var attid = new Guid(id);
        att = this.ToAttachmentDao.FindByAttId(attid);
      }
      if (att == null)
      {
        att = this.CreateAttachment(info);
      }
      // The name is cleaned on every save and replaces any earlier name. For example, "a/b:c?.pdf"
      // becomes "abc.pdf".
      att.Name = this.ToSafeFileName(fname);
      this.StoreAttachment(att);
    }

    /// <param name="id">attId</param>
    public void Rename(Guid id, string newName)
    {
      var att = this.ToAttachmentDao.FindByAttId(id);
      // Unlike Save, the new name is stored exactly as given, without cleaning.
      att.Name = newName;
      this.StoreAttachment(att);
    }

    /// <summary>
    /// Feltételezzük, hogy pFileSearchObject.RelatedEntityId a várt tetelAzonosító
    /// </summary>
    /// <param name="pFileSearchObject"></param>
    public IList<FileDto> Search(FileSearchDto pFileSearchObject)
    {
      AssertUtils.ArgumentNotNull(pFileSearchObject, "pFileSearchObject");
      List<FileDto> list = null;
      // Without RelatedEntityId the method returns null, not an empty list.
      if (pFileSearchObject.RelatedEntityId.HasValue)
      {
        #region "Orderre keresés"

        var attlist = this.ToAttachmentDao.Search(pFileSearchObject.RelatedEntityId);

        list = new List<FileDto>();
        // Only Id, Filename and CreateDate are filled, taken from the attachment record, because
        // there is no file content to read.
        list.AddRange(attlist.Select(x => new FileDto()
                                          {
                                            Id = x.BinaryDataId,
                                            Filename = x.Name,
                                            CreateDate = x.Adddate
                                          }).ToList());

        #endregion
      }

      return list;
    }

    private Attachment CreateAttachment(FileInfoDto info)
    {
      if (!info.RelatedId.HasValue)
        throw new ArgumentNullException("RelatedId/OrderId"); //ez valójában nem OrderId, hanem TorderId

      var toi = this.ToInstanceDao.Find(info.RelatedId.Value);
      if (toi == null)
        throw new ArgumentException("Invalid OrderId");

      var att = new ToAttachment()
      {
        ToInstance = toi,
        BinaryDataId = info.Id.Value
      };
      return att;
    }

    private string ToSafeFileName(string s)
    {
      // Removes the characters \ / " * : ? < > and |. A null name throws.
      return s.Replace("\\", "").Replace("/", "").Replace("\"", "")
            .Replace("*", "").Replace(":", "").Replace("?", "").Replace("<", "")
            .Replace(">", "").Replace("|", "");
    }

    private void StoreAttachment(Attachment att)
    {
      //tranzaction / subdomainobject logic
      if (NHibernateUtil.GetClass(att) == typeof(ToAttachment))
      {
        // The unproxied entity is saved and its generated Id is copied back onto att, which may be
        // the proxy.
        var savable = Utils.InitializeAndUnproxy<ToAttachment>(att);
        savable = this.ToAttachmentDao.Save(savable);
        att.Id = savable.Id;
      }
    }

    protected virtual string GetFilePath(string guid, string p, FileInfoDto info)
    {
      return null;
    }
  }
}
