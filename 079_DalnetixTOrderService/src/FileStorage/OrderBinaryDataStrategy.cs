/*
 * Stores order attachment files by extending BinaryDataStrategy. The base class keeps the binary
 * data, while this class keeps a ToAttachment record that points at it through BinaryDataId and is
 * looked up by attachment id. Save loads the record for a given id, or, when the id is empty,
 * creates one linked to the ToInstance named by info.RelatedId. Remove deletes the record and the
 * files on disk. Search falls back to the attachments of the related entity when the base search
 * finds nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.FileStorage;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using NHibernate;

namespace Dalnetix.TOrder.Service.FileStorage
{
  /// <summary>
  /// Tsz bizonylati állományok szolgáltatója.
  /// </summary>
  public class OrderBinaryDataStrategy : BinaryDataStrategy
  {
    public IToAttachmentDao ToAttachmentDao { get; set; }

    public IToInstanceDao ToInstanceDao { get; set; }

    /// <summary>
    /// Feltételezzük, hogy a Save() módszer id paramétere a felületről jövő GUID string
    /// </summary>
    /// <param name="guid">Csatolmány attId</param>
    /// <param name="p">fname</param>
    /// <param name="info">FileInfoDto info</param>
    public override void Remove(Guid guid, string p, FileInfoDto info)
    {
      var att = this.ToAttachmentDao.FindByAttId(guid);
      // The disk path is built by the inherited GetFilePath from the attachment guid and the
      // stored attachment name.
      var fname = this.GetFilePath(guid.ToString(), att.Name, info);

      this.ToAttachmentDao.Delete(att.Id);
      // File.Delete does not throw for a missing file, so deleting the ".thumbnail" sibling is
      // harmless when there is none.
      File.Delete(fname);
      File.Delete(fname + ".thumbnail"); //Ha van a csatolmánynak
    }

    public override void Save(string id, string fname, byte[] data, string mime, FileInfoDto info)
    {
      // The attachment is resolved before base.Save, so a missing RelatedId or an unknown instance
      // throws before any data is stored.
      var att = string.IsNullOrEmpty(id) ? this.CreateAttachment(info) : this.ToAttachmentDao.FindByAttId(new Guid(id));

      base.Save(id, fname, data, mime, info);

      // info.Id is read after base.Save. It must have a value by then, or .Value throws.
      att.BinaryDataId = info.Id.Value;
      // An existing name is kept, and only an empty name takes the uploaded file name.
      if (string.IsNullOrEmpty(att.Name))
        att.Name = fname;

      this.StoreAttachment(att);
    }

    /// <param name="id">attId</param>
    public override void Rename(Guid id, string newName)
    {
      var att = this.ToAttachmentDao.FindByAttId(id);
      // The base rename is keyed by the binary data id, not the attachment id, and the record name
      // is then kept in step.
      base.Rename(att.BinaryDataId, newName);
      att.Name = newName;
      this.StoreAttachment(att);
    }

    /// <summary>
    /// Feltételezzük, hogy pFileSearchObject.RelatedEntityId a várt tetelAzonosító
    /// </summary>
    /// <param name="pFileSearchObject"></param>
    public override IList<FileDto> Search(FileSearchDto pFileSearchObject)
    {
      //ha van guid akkor azt keressük meg
      var list = base.Search(pFileSearchObject);
      // Any non-null base result is returned, even an empty list. Only null falls through to the
      // attachment search.
      if (list != null)
        return list;

      //egyébként a tételtemre keresünk csatolmányok
      if (pFileSearchObject.RelatedEntityId.HasValue)
      {
        var cslist = new List<Guid>();
        #region "Orderre keresés"

        var attlist = this.ToAttachmentDao.Search(pFileSearchObject.RelatedEntityId);
        cslist.AddRange(attlist.Select(x => x.BinaryDataId).ToList());

        #endregion

        // The BinaryDataIds of all matching attachments are resolved to FileDtos in one
        // SearchByIds call.
        return this.BinaryDataDao.SearchByIds(cslist).Select(x => x.CreateDto()).ToList();

      }
      return new List<FileDto>();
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
        ToInstance = toi
      };
      return att;
    }

    private void StoreAttachment(Attachment att)
    {
      //tranzaction / subdomainobject logic
      if (NHibernateUtil.GetClass(att) == typeof(ToAttachment))
      {
        var savable = Utils.InitializeAndUnproxy<ToAttachment>(att);
        savable = this.ToAttachmentDao.Save(savable);
        att.Id = savable.Id;
      }
    }
  }
}
