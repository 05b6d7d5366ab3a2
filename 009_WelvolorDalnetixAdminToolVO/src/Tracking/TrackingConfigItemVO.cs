/*
 * Describes one configured item of a tracking setup: its type and group, caption and key, layout
 * flags, equation and format. It also holds lists of attributes, expense types, drop-down columns
 * and allowed values. All four lists are created on first read, so callers can add to them
 * directly. The static Clone builds a new item whose lists are new List instances, while the
 * entries in them are carried over as they are. Format is a struct and is copied by value.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary;

namespace Welvolor.Dalnetix.AdminTool.VO.Tracking
{
  [Serializable]
  public class TrackingConfigItemVO
  {
    #region Variables
    /// <summary>
    /// Backing fields for the four list properties; each stays null until its property is read.
    /// </summary>
    private List<ItemAttribute> attributes;
    private List<ExpenseTypeVO> expenseTypes;
    private List<TrackingConfigItemVO> dropDownColumns;
    private List<String> valueList;
    #endregion //Variables

    #region Constructors
    /// <summary>
    /// Caption, Key and Equation start empty rather than null, and Width starts at -1. Description,
    /// ColumnFormat and DefaultByProfileKey stay null.
    /// </summary>
    public TrackingConfigItemVO()
    {
      this.Caption = String.Empty;
      this.Key = String.Empty;
      this.Equation = String.Empty;
      this.Width = -1;
    }
    #endregion //Constructors

    #region Properties
    public ItemType ConfigItemType { get; set; }
    public String Caption { get; set; }
    public String Key { get; set; }
    public ItemGroup ConfigItemGroup { get; set; }
    public Boolean Hidden { get; set; }
    public Boolean AllowEdit { get; set; }
    public Int32 Width { get; set; }
	public Int32 ColIndex { get; set; }
		public Boolean ShowSummary { get; set; }
    public String Description { get; set; }
    public String Equation { get; set; }
    public Boolean ShowFormula { get; set; }
    public ItemValueType ConfigItemValueType { get; set; }
    /// <summary>
    /// A null assignment is replaced by a new empty list on the next read. The other three list
    /// properties behave the same way.
    /// </summary>
    public List<ItemAttribute> Attributes
    {
      get
      {
        if (this.attributes == null)
        {
          this.attributes = new List<ItemAttribute>();
        }
        return this.attributes;
      }
      set
      {
        this.attributes = value;
      }
    }
    public List<ExpenseTypeVO> ExpenseTypes
    {
      get
      {
        if (this.expenseTypes == null)
        {
          this.expenseTypes = new List<ExpenseTypeVO>();
        }
        return this.expenseTypes;
      }
      set
      {
        this.expenseTypes = value;
      }
    }

    public Boolean SaveCalcValue { get; set; }
    public String ColumnFormat { get; set; }
    public TrackingFormatInfo Format { get; set; }
    /// <summary>
    /// Holds further TrackingConfigItemVO objects, so items can nest inside one another.
    /// </summary>
    public List<TrackingConfigItemVO> DropDownColumns 
    { 
      get
      {
        if (this.dropDownColumns == null)
        {
          this.dropDownColumns = new List<TrackingConfigItemVO>();
        }
        return this.dropDownColumns;
      }
      set
      {
        this.dropDownColumns = value;
      }
    }
    public String DefaultByProfileKey { get; set; }
    public List<String> ValueList 
    { 
      get
      {
        if (this.valueList == null)
        {
          this.valueList = new List<String>();
        }
        return this.valueList;
      }
      set
      {
        this.valueList = value;
      }
    }
      [XmlIgnore]
    public Boolean CanEditKey { get { return this.ConfigItemType != ItemType.None; } }
    #endregion //Properties

    #region Methods
    /// <summary>
    /// Attributes are added one by one to a new list, and ExpenseTypes, DropDownColumns and
    /// ValueList are each wrapped in a new List. The copy's lists can gain or lose entries without
    /// affecting the source. Each DropDownColumns entry, however, is the same object as in the
    /// source, so editing one shows through both. pConfigItem is read without a null check.
    /// </summary>
    public static TrackingConfigItemVO Clone(TrackingConfigItemVO pConfigItem)
    {
      TrackingConfigItemVO retVal = new TrackingConfigItemVO();
      retVal.Caption = pConfigItem.Caption;
      retVal.Description = pConfigItem.Description;
      retVal.AllowEdit = pConfigItem.AllowEdit;
      foreach (ItemAttribute itm in pConfigItem.Attributes)
      {
        retVal.Attributes.Add(itm);
      }
      retVal.ConfigItemGroup = pConfigItem.ConfigItemGroup;
      retVal.ConfigItemType = pConfigItem.ConfigItemType;
      retVal.ConfigItemValueType = pConfigItem.ConfigItemValueType;
      retVal.Equation = pConfigItem.Equation;
      retVal.Hidden = pConfigItem.Hidden;
      retVal.Key = pConfigItem.Key;
      retVal.ShowFormula = pConfigItem.ShowFormula;
      retVal.ShowSummary = pConfigItem.ShowSummary;
      retVal.Width = pConfigItem.Width;
	  retVal.ColIndex = pConfigItem.ColIndex;
      // Reading pConfigItem.ExpenseTypes creates an empty list on the source if it had none, so
      // the List constructor never receives null.
      retVal.ExpenseTypes = new List<ExpenseTypeVO>(pConfigItem.ExpenseTypes);
      retVal.SaveCalcValue = pConfigItem.SaveCalcValue;
      retVal.ColumnFormat = pConfigItem.ColumnFormat;
      retVal.Format = pConfigItem.Format;
      retVal.DropDownColumns = new List<TrackingConfigItemVO>(pConfigItem.DropDownColumns);
      retVal.DefaultByProfileKey = pConfigItem.DefaultByProfileKey;
      retVal.ValueList = new List<String>(pConfigItem.ValueList);
      return retVal;
    }
    #endregion //Methods
  }
}
