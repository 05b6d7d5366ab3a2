/*
 * Wraps a TrackingConfigVO and turns its XML definition into TrackingConfigFieldVO entries, which
 * the other methods then filter. findForUserAndDate has TrackingConfigDO fill the VO, loads the
 * linked period and then parses Values.Data, adding one field per fields/field node sorted by
 * column position. The getters walk Values.Fields, so they see only what has been loaded into it.
 * Any parsing failure comes out as a single BaseException. The same field list drives search
 * columns, drop-down definitions and the placeholder dictionary built for replacement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Data;

using TelsaVio.Shared;
using TelsaVio.Core.Values;
using Seltevan.Common.Utils;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects;

using dalnetix.Core.Values.Tracking;
using dalnetix.Data.Sql.Tracking;

namespace dalnetix.Core.Objects.Tracking
{
  public class TrackingConfigBO
  {
    private TrackingConfigVO _vo;

    public TrackingConfigVO Values
    {
      get { return this._vo; }
      set { this._vo = value; }
    }

    #region Constructors
    public TrackingConfigBO()
    {
      this.Values = new TrackingConfigVO();
    }
    public TrackingConfigBO(TrackingConfigVO pVo)
    {
      this.Values = pVo;
    }
    #endregion

    /// <summary>
    /// Order matters here: the data object must fill _vo, including its XML Data, before
    /// loadXmlConfig can parse it. Returns false without parsing when no config is found.
    /// </summary>
    public bool findForUserAndDate(UserVO pUser, DateTime pDate)
    {
      if (!TrackingConfigDO.Instance.findForUserAndDate(_vo, pUser, pDate))
        return false;

      if (this.Values.Period != null)
        new PeriodBO(this.Values.Period).ensureLoaded();

      loadXmlConfig();

      return true;
    }

    /// <summary>
    /// Header fields of string type are passed as the column set, together with the diary, to the
    /// data object's search.
    /// </summary>
    public DataSet search(TrackingDiaryVO pDiary)
    {
      return TrackingConfigDO.Instance.search(
        this.getFieldsByGroupAndType(TrackingConfigFieldVO.GroupEnum.TF_Header,
            TrackingConfigFieldVO.TrackingFieldTypeEnum.TT_String),
        pDiary);
    }

    public static List<TrackingConfigVO> ListTrackingConfigs()
    {
      return TrackingConfigDO.Instance.ListTrackingConfigs();
    }

    /// <summary>
    /// Match is case-insensitive because both sides go through ToUpper. The first matching field is
    /// returned, or null when none matches.
    /// </summary>
    public TrackingConfigFieldVO getFieldByKey(string pKey)
    {
      foreach (TrackingConfigFieldVO vo in this.Values.Fields)
        if (vo.Key.ToUpper().Equals(pKey.ToUpper()))
          return vo;
      return null;
    }

    public List<TrackingConfigFieldVO> getFieldsByGroup(TrackingConfigFieldVO.GroupEnum pGroup)
    {
      List<TrackingConfigFieldVO> listOfFields = new List<TrackingConfigFieldVO>();

      foreach (TrackingConfigFieldVO vo in this.Values.Fields)
        if (vo.TrackingGroup == pGroup)
          listOfFields.Add(vo);

      return listOfFields;
    }

    public List<TrackingConfigFieldVO> getFieldsByGroupAndType(TrackingConfigFieldVO.GroupEnum pGroup, TrackingConfigFieldVO.TrackingFieldTypeEnum pType)
    {
      List<TrackingConfigFieldVO> listOfFields = new List<TrackingConfigFieldVO>();

      foreach (TrackingConfigFieldVO vo in this.Values.Fields)
        if ((vo.TrackingGroup == pGroup) && (vo.TrackingFieldType == pType))
          listOfFields.Add(vo);

      return listOfFields;
    }

    /// <summary>
    /// Only header-group fields are checked, and their keys are returned rather than the field
    /// objects.
    /// </summary>
    public List<string> getTrackingFieldsByValueType(TrackingConfigFieldVO.ValueTypeEnum pValueType)
    {
      List<string> fieldKeys = new List<string>();
      foreach (TrackingConfigFieldVO f in this.getFieldsByGroup(TrackingConfigFieldVO.GroupEnum.TF_Header))
        if (f.ValueType == pValueType)
          fieldKeys.Add(f.Key);
      return fieldKeys;
    }

    public List<TrackingConfigFieldVO> getFieldsByType(TrackingConfigFieldVO.TrackingFieldTypeEnum pType)
    {
      List<TrackingConfigFieldVO> listOfFields = new List<TrackingConfigFieldVO>();

      foreach (TrackingConfigFieldVO vo in this.Values.Fields)
        if (vo.TrackingFieldType == pType)
          listOfFields.Add(vo);

      return listOfFields;
    }

    public List<TrackingConfigFieldVO> getKmCalculatingFields()
    {
      List<TrackingConfigFieldVO> listOfFields = new List<TrackingConfigFieldVO>();

      foreach (TrackingConfigFieldVO vo in this.Values.Fields)
        if (vo.IsKmCalculatingField)
          listOfFields.Add(vo);

      return listOfFields;
    }

    public List<TrackingConfigFieldVO> getAttributedFields(TrackingConfigFieldVO.AttributesEnum pAttribute)
    {
      List<TrackingConfigFieldVO> listOfFields = new List<TrackingConfigFieldVO>();

      foreach (TrackingConfigFieldVO vo in this.Values.Fields)
        if (vo.IsAttributed(pAttribute))
          listOfFields.Add(vo);

      return listOfFields;
    }

    /// <summary>
    /// Header string fields minus five fixed keys. Comparison is exact and case-sensitive, unlike
    /// getFieldByKey.
    /// </summary>
    public List<TrackingConfigFieldVO> getUserEditableFields()
    {
      return this.getFieldsByGroupAndType(TrackingConfigFieldVO.GroupEnum.TF_Header, TrackingConfigFieldVO.TrackingFieldTypeEnum.TT_String)
        .Where(f => (f.Key != "TRACK_DATE") && (f.Key != "TRACK_DAYOFWEEK") && (f.Key != "TRACK_DAYISHOLIDAY")
          && (f.Key != "TRACK_PERIODSTARTKM") && (f.Key != "TRACK_PERIODSTARTKM_USER")).ToList();
    }

    public List<TrackingConfigFieldVO> getFieldsForExpense(string pExpenseType)
    {
      Dictionary<string, List<TrackingConfigFieldVO>> fieldsExpenseTypes = new Dictionary<string, List<TrackingConfigFieldVO>>();

      List<TrackingConfigFieldVO> fields = this.getFieldsByGroupAndType(
        TrackingConfigFieldVO.GroupEnum.TF_Header,
        TrackingConfigFieldVO.TrackingFieldTypeEnum.TT_String);

      List<TrackingConfigFieldVO> fieldExpense = new List<TrackingConfigFieldVO>();
      // List.Contains is an exact, case-sensitive match against the names split from the field's
      // expense-types attribute.
      foreach (TrackingConfigFieldVO vo in fields)
        if (vo.ExpenseTypes.Contains(pExpenseType))
          fieldExpense.Add(vo);

      return fieldExpense;
    }

    public Dictionary<string, List<string>> getDropDownFields()
    {
      Dictionary<string, List<string>> result = new Dictionary<string, List<string>>();

      foreach (TrackingConfigFieldVO vo in this.getFieldsByGroup(TrackingConfigFieldVO.GroupEnum.TF_Header))
      {
        List<string> dropDownColumns = new List<string>();
        if (vo.DropdownColumns.Count.Equals(0))
          continue;
        // Fields with no drop-down columns are skipped. The field's own list instance is stored,
        // and a later field with the same key overwrites an earlier one.
        result[vo.Key] = vo.DropdownColumns;
      }
      return result;
    }

    #region XML config methods
    /// <summary>
    /// Parsed fields are added to Values.Fields. A missing /config node or an unparsable field
    /// attribute throws inside the try and is rethrown as BaseException with the original as inner
    /// exception. Returns true otherwise.
    /// </summary>
    private bool loadXmlConfig()
    {
      XmlDocument doc = this.Values.Data;

      try
      {
        XmlNode configNode = doc.SelectSingleNode("/config");
        this.Values.WrapCaption = XmlHelper.getNodeYesNoAttributeValue(configNode, "wrap-caption");

        foreach (XmlNode node in configNode.SelectNodes("fields/field"))
        {
          TrackingConfigFieldVO fld = this.loadTrackingFieldFromXml(node);
          this.Values.Fields.Add(fld);
        }
        // Sorting after all fields are added means every getter returns fields in column-position
        // order.
        sortFieldsByColumnPositionIndex();
      }
      catch (Exception ex)
      {
        throw new BaseException("Invalid config definition!", ex);
      }

      return true;
    }

    /// <summary>
    /// Builds one field from a field node's attributes and sub-nodes. Enum-typed attributes (type,
    /// group, valuetype, custom-summary) go through Enum.Parse, so an unknown name throws and is
    /// reported by loadXmlConfig.
    /// </summary>
    private TrackingConfigFieldVO loadTrackingFieldFromXml(XmlNode pFieldNode)
    {
      TrackingConfigFieldVO fieldVO = new TrackingConfigFieldVO();
      fieldVO.Key = XmlHelper.getNodeStringAttributeValue(pFieldNode, "key");
      fieldVO.Caption = XmlHelper.getNodeStringAttributeValue(pFieldNode, "caption");
      fieldVO.Description = XmlHelper.getNodeSubNodeValue(pFieldNode, "description");
      fieldVO.Equation = XmlHelper.getNodeSubNodeValue(pFieldNode, "equation");
      fieldVO.Hidden = XmlHelper.getNodeYesNoAttributeValue(pFieldNode, "hidden");
      // Width and colposindex fall back to -1 when absent.
      fieldVO.Width = XmlHelper.getNodeIntAttributeValue(pFieldNode, "width", -1);
      fieldVO.ColumnPositionIndex = XmlHelper.getNodeIntAttributeValue(pFieldNode, "colposindex", -1);
      fieldVO.AllowEdit = XmlHelper.getNodeYesNoAttributeValue(pFieldNode, "allow-edit");
      fieldVO.ShortName = XmlHelper.getNodeStringAttributeValue(pFieldNode, "short-name");

      fieldVO.TrackingFieldType = (TrackingConfigFieldVO.TrackingFieldTypeEnum)Enum.Parse(
        typeof(TrackingConfigFieldVO.TrackingFieldTypeEnum),
        XmlHelper.getNodeStringAttributeValue(pFieldNode, "type"));

      fieldVO.TrackingGroup = (TrackingConfigFieldVO.GroupEnum)Enum.Parse(
        typeof(TrackingConfigFieldVO.GroupEnum),
        XmlHelper.getNodeStringAttributeValue(pFieldNode, "group"));

      fieldVO.ValueType = (TrackingConfigFieldVO.ValueTypeEnum)Enum.Parse(
        typeof(TrackingConfigFieldVO.ValueTypeEnum),
        XmlHelper.getNodeStringAttributeValue(pFieldNode, "valuetype"));

      // The field's current value is passed as the default, so a missing attribute keeps the value
      // object's own default.
      fieldVO.ShowSummary = XmlHelper.getNodeYesNoAttributeValue(pFieldNode, "showsummary", fieldVO.ShowSummary);
      fieldVO.ShowFormula = XmlHelper.getNodeSubNodeYesNoAttributeValue(pFieldNode, "equation", "showformula", fieldVO.ShowFormula);

      string attributes = XmlHelper.getNodeStringAttributeValue(pFieldNode, "attributes");
      // Substring matching: each enum member name found anywhere in the attribute text is OR-ed
      // into the Attributes bit mask, so a name that is part of a longer listed name also matches.
      if ((attributes != null) && (!attributes.Equals("")))
        foreach (string attr in Enum.GetNames(typeof(TrackingConfigFieldVO.AttributesEnum)))
          if (attributes.Contains(attr))
            fieldVO.Attributes |= (int)Enum.Parse(typeof(TrackingConfigFieldVO.AttributesEnum), attr);

      string expenseTypes = XmlHelper.getNodeStringAttributeValue(pFieldNode, "expense-types");
      if (!expenseTypes.Equals(""))
        fieldVO.ExpenseTypes = new List<string>(expenseTypes.Split(new char[] { ',', ';' }));

      string dropdownColumns = XmlHelper.getNodeStringAttributeValue(pFieldNode, "dropdown-columns");
      if (!dropdownColumns.Equals(""))
        fieldVO.DropdownColumns = new List<string>(dropdownColumns.Split(new char[] { ',', ';' }));

      // When custom-summary is absent, the default string "Default" is parsed instead.
      fieldVO.CustomSummary = (TrackingConfigFieldVO.CustomSummaryEnum)Enum.Parse(
        typeof(TrackingConfigFieldVO.CustomSummaryEnum),
        XmlHelper.getNodeStringAttributeValue(pFieldNode, "custom-summary", TrackingConfigFieldVO.CustomSummaryEnum.Default.ToString()));

      fieldVO.SaveCalcValue = XmlHelper.getNodeYesNoAttributeValue(pFieldNode, "save-calc-value", fieldVO.SaveCalcValue);

      fieldVO.ColumnFormat = XmlHelper.getNodeStringAttributeValue(pFieldNode, "column-format", fieldVO.ColumnFormat);

      string csProfilePHM = XmlHelper.getNodeStringAttributeValue(pFieldNode, "CarUserPeriodProfilePHM");
      if (!csProfilePHM.Equals(""))
        fieldVO.CarUserPeriodProfilesPHM = new List<string>(csProfilePHM.Split(new char[] { ',', ';' }));

      string csProfileFUEL = XmlHelper.getNodeStringAttributeValue(pFieldNode, "CarUserPeriodProfileFUEL");
      if (!csProfileFUEL.Equals(""))
        fieldVO.CarUserPeriodProfilesFUEL = new List<string>(csProfileFUEL.Split(new char[] { ',', ';' }));
      
      #region Format
      // Format is created only when a format sub-node exists; otherwise it stays whatever the
      // value object holds.
      XmlNode formatNode = pFieldNode.SelectSingleNode("format");
      if (formatNode != null)
      {
        fieldVO.Format = new TrackingConfigFieldVO.FormatInfo();
        string str = "";

        fieldVO.Format.FontName = XmlHelper.getNodeStringAttributeValue(formatNode, "font-name", "");

        str = XmlHelper.getNodeStringAttributeValue(formatNode, "font-size", "");
        // Invariant culture makes "10.5" read as 10.5 whatever the server culture's decimal
        // separator is.
        if (str != "")
          fieldVO.Format.FontSize = float.Parse(str, System.Globalization.CultureInfo.InvariantCulture);

        //Font as bold
        str = XmlHelper.getNodeStringAttributeValue(formatNode, "font-bold", "");
        // Only the exact strings "yes" and "no" change the flag; any other value leaves the
        // FormatInfo default.
        if (str == "yes")
          fieldVO.Format.FontAsBold = true;
        else if (str == "no")
          fieldVO.Format.FontAsBold = false;

        //Font as italic
        str = XmlHelper.getNodeStringAttributeValue(formatNode, "font-italic", "");
        if (str == "yes")
          fieldVO.Format.FontAsItalic = true;
        else if (str == "no")
          fieldVO.Format.FontAsItalic = false;

        //Font as underline
        str = XmlHelper.getNodeStringAttributeValue(formatNode, "font-underline", "");
        if (str == "yes")
          fieldVO.Format.FontAsUnderline = true;
        else if (str == "no")
          fieldVO.Format.FontAsUnderline = false;

        fieldVO.Format.ForeColor = XmlHelper.getNodeStringAttributeValue(formatNode, "forecolor", "");

        fieldVO.Format.BackColor = XmlHelper.getNodeStringAttributeValue(formatNode, "backcolor", "");
      }
      #endregion

      fieldVO.DefaultProfileKey = XmlHelper.getNodeStringAttributeValue(pFieldNode, "DefaultByProfileKey", "");

      string candidateValues = XmlHelper.getNodeStringAttributeValue(pFieldNode, "value-list");
      // Candidate values use '|' or ';' as separators, unlike the other list attributes, which use
      // ',' or ';'.
      if (!candidateValues.Equals(""))
        fieldVO.ListOfAvailableValues = new List<string>(candidateValues.Split(new char[] { '|', ';' }));

      return fieldVO;
    }

    private void sortFieldsByColumnPositionIndex()
    {
      // Ordering is defined by FieldSortColumnPositionIndexComparer.
      this.Values.Fields.Sort(new TrackingConfigFieldVO.FieldSortColumnPositionIndexComparer());
    }
    #endregion

    //Function for building the fields dictionary for replacement
    public Dictionary<string, object> BuildDictionaryForReplacement(bool isSecondaryCar)
    {
      // Keys are the field key in brackets, for example "KM" becomes "[KM]", or "[CAR2_KM]" for a
      // secondary car. Values are each field's TRACKValue.
      Dictionary<string, object> dctRep = new Dictionary<string, object>();

      // Only TT_Value fields are included. If Add throws, for instance on a duplicate key, that
      // field is skipped, so the first field with a given key is kept.
      foreach (TrackingConfigFieldVO fld in this.getFieldsByType(TrackingConfigFieldVO.TrackingFieldTypeEnum.TT_Value))
        try
        {
          dctRep.Add(string.Format(isSecondaryCar ? "[CAR2_{0}]" : "[{0}]", fld.Key), fld.TRACKValue);
        }
        catch (Exception ex) { }

      return dctRep;
    }
  }
}
