using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.TransferOrders;

#region Class Data Transfer Object (DTO): TOTemplateItemVO - binding object derived from PropertyChanged

/// <summary>
/// TOTemplateItemVO model binding object implements <see cref="System.ComponentModel.INotifyPropertyChanged">INotifyPropertyChanged</see>.
/// </summary>
[Serializable]
[SynchronizationId(nameof(Id))]
public class TOTemplateItemVO : BEVO
{
    #region strings

    /// <summary>
    /// Container name of the attribute that specifies the number of products that a distributor who has already achieved this positin must purchase to gain the right to that gift (product id: 10.000006).
    /// </summary>
    public const string FREE = "free";

    /// <summary>
    /// Container name of the attribute that specifies the number of products that a distributor who has reached this position must purchase to be eligible for this gift (product id: 10.000003).
    /// </summary>
    public const string PAID = "paid";

    /// <summary>
    /// Container name of the elements that specifies the minumum entry or ratio for eligibility for this gift. The default setting is null, meaning that a distributor who has reached the appropriate position does not need to enter anything in particular.
    /// </summary>
    public const string RATIO = "ratio";

    /// <summary>
    /// Container name of the element which specifies whether financial bonus is profit or not
    /// </summary>
    public const string USE_IN_FIN_BONUS = "use-in-financial-bonus";

    /// <summary>
    /// Element name of the list of distributor or distributor group ids that may receive this item
    /// as a gift; the list is written only when it has entries.
    /// </summary>
    public const string ENABLE_FOR_DISTRIBUTOR = "enable-for-distributors";
    #endregion

    #region Private and protected members

    /// <summary>
    /// Backing field stays null until Ratios is read, and the getter then replaces it with an empty
    /// list.
    /// </summary>
    private List<TOItemRatioVO> ratios;
    #endregion
    #region Public properties

    /// <summary>
    /// Gets or sets the value of Sorder.
    /// </summary>
    [Synchronization]
    public int Sorder { get; set; }

    /// <summary>
    /// Gets or sets the value of ProductId.
    /// </summary>
    [Synchronization]
    public Guid ProductId { get; set; }

    /// <summary>
    /// Gets or sets the value of TemplateId.
    /// </summary>
    [Synchronization]
    public Guid TemplateId { get; set; }

    /// <summary>
    /// Gets or sets the value of TypeId.
    /// </summary>
    [Synchronization]
    public Guid TypeId { get; set; }

    /// <summary>
    /// Gets or sets the value of DefaultValue.
    /// </summary>
    [Synchronization]
    public decimal? DefaultValue { get; set; }

    /// <summary>
    /// Gets or sets the value of Price.
    /// </summary>
    [Synchronization]
    public decimal? Price { get; set; }

    /// <summary>
    /// Gets or sets the value of DefaultDiscount.
    /// </summary>
    [Synchronization]
    public decimal? DefaultDiscount { get; set; }

    /// <summary>
    /// Gets or sets the value of MaxDiscount.
    /// </summary>
    [Synchronization]
    public decimal? MaxDiscount { get; set; }

    /// <summary>
    /// Gets or sets the value of Enabled.
    /// </summary>
    [Synchronization]
    public bool Enabled { get; set; }

    /// <summary>
    /// Gets or sets the value of Visible.
    /// </summary>
    [Synchronization]
    public bool Visible { get; set; }

    /// <summary>
    /// Gets or sets the value of CurrencyCode.
    /// </summary>
    [Synchronization]
    public string CurrencyCode { get; set; }

    /// <summary>
    /// Gets or sets the value of FixMaxDiscount.
    /// </summary>
    [Synchronization]
    public bool FixMaxDiscount { get; set; }

    /// <summary>
    /// Getsor sets the value of UsePInFinBonus. Iow... if the price of this item can be taken into account in calculations for the financial bonus.
    /// </summary>
    public bool UseInFinBonus { get; set; }

    /// <summary>
    /// Gets or sets the settings that are cmpliable to the rule "GiftForRatio".
    /// </summary>
    [Synchronization]
    public string Settings { get; set; }

    /// <summary>
    /// Gets or sets the value of GroupId.
    /// </summary>
    [Synchronization]
    public Guid? GroupId { get; set; }

    /// <summary>
    /// Gets or sets the value of Decimals.
    /// </summary>
    [Synchronization]
    public byte Decimals { get; set; }

    /// <summary>
    /// Gets or sets the value of Stockout indicating if product can be added on TO.
    /// </summary>
    [Synchronization]
    public bool Stockout { get; set; }

    /// <summary>
    /// Additional attribute required when item type its gift
    /// Specify which distributors can get the product as a gift at the position specified by the previous property?
    /// If null, then all have access to it.
    /// Contains the id of the distributor or distributor group
    /// </summary>
    [Synchronization]
    public List<Guid> EnabledForDistributorList { get; set; }

    /// <summary>
    /// Gets the list of ratio requirements for the applicable "requisite items" to gift products
    /// </summary>
    public List<TOItemRatioVO> Ratios
    {
        // The getter never returns null, so callers can add to Ratios without checking it first.
        get
        {
            if (ratios == null)
            {
                ratios = [];
            }
            return ratios;
        }
        set { ratios = value; }
    }


    #endregion
    #region Constructor

    /// <summary>
    /// Creates a new instance of TOTemplateItemVO
    /// </summary>
	public TOTemplateItemVO()
    {
        Id = Guid.NewGuid();
    }

    /// <summary>
    /// Creates a new instance of TOTemplateItemVO
    /// </summary>
    public TOTemplateItemVO(Guid pId)
    {
        Id = pId;
    }
    #endregion
    #region Converting from and to xml

    /// <summary>
    /// Serializes the contents of the <see cref="Ratios"/> to a string and copies it to the 
    /// <see cref="Settings"/> property.
    /// </summary>
    public void serializeSettings()
    {
        // Builds the whole Settings string again from Ratios, EnabledForDistributorList and
        // UseInFinBonus. Call this before saving, because the setters of those members do not
        // update Settings.
        XmlDocument doc = new XmlDocument();

        XmlNode settingsNode = doc.CreateElement("settings");
        // The container is named by adding "s" to RATIO, giving "ratios". parseSettings searches
        // for "//ratio", which matches only the child elements and not this container.
        XmlNode ratiosNode = doc.CreateElement(RATIO + "s");

        foreach (TOItemRatioVO ratio in Ratios)
        {
            XmlNode ratioNode = doc.CreateElement(RATIO);

            XmlAttribute freeAttr = doc.CreateAttribute(FREE);
            // Free and Paid are written with int.ToString and read back with int.Parse. Both use
            // the current culture, so reading on a machine with a different culture can give
            // different results.
            freeAttr.Value = ratio.Free.ToString();
            ratioNode.Attributes.Append(freeAttr);

            XmlAttribute paidAttr = doc.CreateAttribute(PAID);
            paidAttr.Value = ratio.Paid.ToString();
            ratioNode.Attributes.Append(paidAttr);

            ratiosNode.AppendChild(ratioNode);
        }

        settingsNode.AppendChild(ratiosNode);

        // With a null or empty list no distributor element is written. parseSettings then reads
        // back an empty list, which the property comment describes as access for everyone.
        if (EnabledForDistributorList?.Count > 0)
        {
            XmlNode distributors = doc.CreateElement(ENABLE_FOR_DISTRIBUTOR);
            foreach (Guid item in EnabledForDistributorList)
            {
                XmlNode ratioNode = doc.CreateElement("item");

                ratioNode.InnerText = item.ToString();
                distributors.AppendChild(ratioNode);
            }
            settingsNode.AppendChild(distributors);
        }

        XmlNode finBonElm = doc.CreateElement(USE_IN_FIN_BONUS);
        // bool.ToString writes "True" or "False". bool.TryParse ignores case when reading, so the
        // value round-trips.
        finBonElm.InnerText = UseInFinBonus.ToString();

        settingsNode.AppendChild(finBonElm);

        doc.AppendChild(settingsNode);

        Settings = doc.OuterXml;
    }

    /// <summary>
    /// Fetches the contents from <see cref="Settings"/> and serializes the contents into the <see cref="Ratios"/>.
    /// </summary>
    public void parseSettings()
    {
        // Empty settings reset the item to defaults. Because of the ?. call, a null
        // EnabledForDistributorList stays null here, while the non-empty path below always leaves
        // a list.
        if (string.IsNullOrEmpty(Settings))
        {
            Ratios.Clear();
            UseInFinBonus = false;
            EnabledForDistributorList?.Clear();
            return;
        }

        List<TOItemRatioVO> list = [];

        XmlDocument doc = new XmlDocument();
        // Malformed XML throws an XmlException here and leaves every field unchanged, since
        // nothing has been assigned yet.
        doc.LoadXml(Settings);

        foreach (XmlNode ratio in doc.SelectNodes("//" + RATIO))
        {
            // A ratio element that lacks the free or paid attribute throws a
            // NullReferenceException, and a non-numeric value throws a FormatException. Either one
            // ends parsing with Ratios still holding its old content.
            TOItemRatioVO ratioVo = new TOItemRatioVO
            {
                Free = int.Parse(ratio.Attributes[FREE].Value),
                Paid = int.Parse(ratio.Attributes[PAID].Value)
            };

            list.Add(ratioVo);
        }

        // Ratios is replaced only after every ratio element has parsed, so a failure above never
        // leaves a half-filled list.
        Ratios = list;

        EnabledForDistributorList = [];
        XmlNodeList distributorNodeList = doc.SelectNodes("//settings//" + ENABLE_FOR_DISTRIBUTOR + "//" + "item");
        if (distributorNodeList != null)
        {
            foreach (XmlNode node in distributorNodeList)
            {
                // Entries that are not valid Guids are skipped silently and do not abort the
                // parse.
                if (Guid.TryParse(node.InnerText, out Guid guid))
                {
                    EnabledForDistributorList.Add(guid);
                }
            }
        }

        XmlNode finBonElm = doc.SelectSingleNode("//" + USE_IN_FIN_BONUS);

        // If the element is missing, UseInFinBonus keeps its current value. It is not reset to
        // false as it is for empty settings.
        if (finBonElm == null)
        {
            return;
        }

        // When the text fails to parse, TryParse sets finBon to false, so unreadable text counts
        // as false.
        bool.TryParse(finBonElm.InnerText, out bool finBon);

        UseInFinBonus = finBon;
    }

    #endregion

    /// <summary>
    /// Return a copy of this instance.
    /// </summary>
    /// <param name="pCloneId">
    /// True if the object is to be cloned together with its Id.
    /// False if the object must be cloned and a new Id assigned.
    /// </param>
    public override AtVO Clone(bool pCloneId)
    {
        TOTemplateItemVO clone = new TOTemplateItemVO();

        if (pCloneId)
        {
            clone.Id = Id;
        }

        clone.ProductId = ProductId;
        clone.TemplateId = TemplateId;
        clone.TypeId = TypeId;
        clone.Sorder = Sorder;
        clone.DefaultValue = DefaultValue;
        clone.Price = Price;
        clone.CurrencyCode = CurrencyCode;
        clone.DefaultDiscount = DefaultDiscount;
        clone.MaxDiscount = MaxDiscount;
        clone.Enabled = Enabled;
        clone.Visible = Visible;
        clone.FixMaxDiscount = FixMaxDiscount;
        clone.UseInFinBonus = UseInFinBonus;
        // Settings is copied as a string, while Ratios is copied below as separate objects. If
        // serializeSettings has not run, the two can disagree in the clone.
        clone.Settings = Settings;
        clone.GroupId = GroupId;
        clone.Decimals = Decimals;
        clone.Stockout = Stockout;

        // Each ratio is cloned individually, so editing the clone's Ratios does not affect this
        // item.
        foreach (TOItemRatioVO ratio in Ratios)
        {
            clone.Ratios.Add(ratio.Clone());
        }
        // The clone always gets a list here, even when the source list is null. This differs from
        // the empty-settings branch of parseSettings, which leaves null in place.
        clone.EnabledForDistributorList = [];
        if (EnabledForDistributorList != null)
        {
            foreach (var item in EnabledForDistributorList)
            {
                clone.EnabledForDistributorList.Add(item);
            }
        }
        return clone;
    }
}
#endregion
