/*
 * Holds the data that templates and notifications read during an export. Form exposes the
 * context's Dto as a FormDto, or null if it is another type.
 */
namespace PRIVONOR.Eforms.Template {
  using System.Collections.Generic;
  using System.Xml.Serialization;
  using Contract.Dto;
  using Welvolor.Notification;
  using Welvolor.Notification.Dto;
  using Dalnetix.Notification;
  using Dalnetix.Templates;

  public class EFExportContext : DalnetixDataContext, IDalnetixNotificationDataContext {

    #region Properties

    [XmlIgnore]
    public FormDto Form => Dto as FormDto;

    /// <summary>
    /// Attachments, defaultne se nepouzivaji, aby se predeslo zbytecnemu prazdnymu generovani
    /// </summary>
    [XmlIgnore]
    public IList<AttachmentDto> Attachments { get; set; }

    #endregion

    /// <summary>
    /// Builds a context around the given output dictionary. Unlike the parameterless constructor,
    /// which leaves Attachments null, it starts with an empty attachment list.
    /// </summary>
    public static EFExportContext Create(Dictionary<string, object> data) {
      return new EFExportContext() { OutputData = data, Attachments = new List<AttachmentDto>() };
    }
  }  
}
