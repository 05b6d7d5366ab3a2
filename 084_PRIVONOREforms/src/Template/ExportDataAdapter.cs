namespace PRIVONOR.Eforms.Template {

  using System.Collections.Generic;
  using System.Xml.XPath;
  using Dalnetix.Templates;

  public class ExportDataAdapter : BaseDalnetixDataAdapter {

    #region Public methods

    /// <summary>
    /// Provede pripadnou modifikaci dat pred ziskanim serializace do XML
    /// </summary>
    public override void PrepareData() {
    }

    /// <summary>
    /// Poskytne XML data pro sablonu
    /// </summary>
    /// <returns>XML data</returns>
    public override IXPathNavigable GetXmlData() {
      // The cast assumes OutputData is a Dictionary<string, object>, as EFExportContext.Create
      // sets it.
      return ToXml(GetContext().OutputData);
    }

    #endregion
  } 
}
