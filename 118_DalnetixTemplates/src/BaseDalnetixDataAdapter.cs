/*
 * Reads are forgiving and writes are strict. Each getter returns false or null when the context or
 * its ProcessingInfo is missing, while each setter throws ArgumentNullException. A context that
 * carries ProcessingInfo must therefore be attached through Data or SetData before any flag is
 * written. DalnetixDataAdapterFactory attaches that ProcessingInfo right after calling SetData.
 * GetXmlData returns null and PrepareData does nothing, so subclasses such as
 * RealXmlSerializerDataAdapter supply the XML.
 */
using Welvolor.Templates;
using Dalnetix.Core;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Dalnetix.Templates;

/// <summary>
/// Adapter whose data must be an IDalnetixDataContext; the flag and image properties pass through
/// to its ProcessingInfo.
/// </summary>
public class BaseDalnetixDataAdapter : XmlSerializerDataAdapter, IDalnetixDataAdapter, IDataAdapter
{
    /// <summary>
    /// Unlike the other flag properties, this one is stored on the adapter itself and is not
    /// written to ProcessingInfo.CreateUserLogin.
    /// </summary>
    public string CreateUserLogin { get; set; }

    /// <summary>
    /// Shared backing field for Data, DataContext and GetContext. It is null until SetData first
    /// succeeds, and it can't be reset to null afterwards.
    /// </summary>
    protected IDalnetixDataContext _data;
    public override object Data
    {
        get => this._data;
        // A value that is not an IDalnetixDataContext becomes null through the cast, so SetData
        // throws ArgumentNullException.
        set => this.SetData(value as IDalnetixDataContext);
    }

    public virtual IDalnetixDataContext DataContext => this._data;

    /// <summary>
    /// The throw expression runs before the assignment, so passing null leaves the previous context
    /// in place.
    /// </summary>
    public void SetData(IDalnetixDataContext context)
    {
        this._data = context ?? throw new ArgumentNullException();
    }

    public IDalnetixDataContext GetContext() => this._data;

    public bool IncludeSeed
    {
        // A missing context or ProcessingInfo reads as false rather than throwing.
        get => this._data != null && this._data.ProcessingInfo != null && this._data.ProcessingInfo.IncludeSeed;
        set
        {
            // Writes need a live ProcessingInfo. The same guard and the same exception, with no
            // parameter name, are used by every setter in this class.
            if (this._data == null || this._data.ProcessingInfo == null) throw new ArgumentNullException();
            this._data.ProcessingInfo.IncludeSeed = value;
        }
    }

    public bool IsPdf
    {
        get => this._data != null && this._data.ProcessingInfo != null && this._data.ProcessingInfo.IsPdf;
        set
        {
            if (this._data == null || this._data.ProcessingInfo == null) throw new ArgumentNullException();
            this._data.ProcessingInfo.IsPdf = value;
        }
    }

    public byte[] SeedImage
    {
        // Returns null both when no image is set and when there is no context to read it from.
        get => this._data == null || this._data.ProcessingInfo == null ? null : this._data.ProcessingInfo.SeedImage;
        set
        {
            if (this._data == null || this._data.ProcessingInfo == null) throw new ArgumentNullException();
            this._data.ProcessingInfo.SeedImage = value;
        }
    }

    public bool UseDocX
    {
        get => this._data != null && this._data.ProcessingInfo != null && this._data.ProcessingInfo.UseDocX;
        set
        {
            if (this._data == null || this._data.ProcessingInfo == null) throw new ArgumentNullException();
            this._data.ProcessingInfo.UseDocX = value;
        }
    }

    public Dictionary<string, object> XSLTParameters
    {
        get => this._data == null || this._data.ProcessingInfo == null ? null : this._data.ProcessingInfo.XSLTParameters;
        set
        {
            if (this._data == null || this._data.ProcessingInfo == null) throw new ArgumentNullException();
            this._data.ProcessingInfo.XSLTParameters = value;
        }
    }
    
    /// <summary>
    /// Returns null: this base adapter builds no XML of its own.
    /// </summary>
    public override IXPathNavigable GetXmlData()
    {
        return null;
    }
    
    /// <summary>
    /// Does nothing here; derived adapters can override it.
    /// </summary>
    public virtual void PrepareData()
    {
    }
}
