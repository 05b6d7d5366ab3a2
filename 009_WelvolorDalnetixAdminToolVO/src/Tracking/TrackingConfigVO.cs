/*
 * Holds a named tracking configuration with a description, an ordered list of TrackingConfigItemVO
 * items and an XmlData string. The instance Clone override hands off to the static Clone. The
 * static Clone copies the name and description and clones each item through
 * TrackingConfigItemVO.Clone.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Tracking
{
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Name")]
	[EntityLocalizableKey("Tracking config")]
  public class TrackingConfigVO : BEVO
  {
    #region Variables
    /// <summary>
    /// Backing store for Items, created on first read.
    /// </summary>
    private List<TrackingConfigItemVO> items;
    #endregion //Variables

    #region Constructors
    public TrackingConfigVO()
      : base()
    {
      this.Id = Guid.NewGuid();
    }

    public TrackingConfigVO(Guid pId)
    {
      this.Id = pId;
    }
    #endregion //Constructors

    #region Properties
    [Synchronization]
    public String Name { get; set; }
    [Synchronization]
    public String Description { get; set; }
    public List<TrackingConfigItemVO> Items
    {
      get
      {
        if (this.items == null)
        {
          this.items = new List<TrackingConfigItemVO>();
        }
        return this.items;
      }
      set
      {
        this.items = value;
      }
    }
    [Synchronization]
    public String XmlData { get; set; }
    #endregion //Properties

    #region Methods
    /// <summary>
    /// With pCloneId false, the copy keeps the new Guid its constructor assigned. Items are cloned
    /// one by one in order, so a configuration with two items yields two new items in the same
    /// positions. pConfig is read without a null check.
    /// </summary>
    public static TrackingConfigVO Clone(TrackingConfigVO pConfig, bool pCloneId)
    {
      TrackingConfigVO retVal = new TrackingConfigVO();
      if (pCloneId)
      {
        retVal.Id = pConfig.Id;
      }
      retVal.Name = pConfig.Name;
      retVal.Description = pConfig.Description;
      foreach (TrackingConfigItemVO itm in pConfig.Items)
      {
        retVal.Items.Add(TrackingConfigItemVO.Clone(itm));
      }
      return retVal;
    }

		public override AtVO Clone(bool pCloneId)
		{
			return TrackingConfigVO.Clone(this, pCloneId);
		}
    #endregion //Methods
  }
}
