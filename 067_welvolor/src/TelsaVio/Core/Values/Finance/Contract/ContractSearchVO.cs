/*
 * Carries the criteria of a contract search and turns them into XML and back through
 * IXmlSerializable. WriteXml writes a flat run of named elements. ReadXml loads the XML into an
 * XmlDocument and hands the node named ContractSearchVO or ContractSearch to Parse. Parse reads
 * each criterion in its own try/catch, so a missing or malformed part resets only that part to a
 * default and the rest still load. Only the criteria that WriteXml writes survive a round trip;
 * the others keep whatever the instance already held.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;
using System.Xml;

using Dalnetix.Common.Service.Contract;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.QueryBuilder;

namespace TelsaVio.Core.Values.Finance.Contract
{
    public class ContractSearchVO : IXmlSerializable
    {
        /// <summary>
        /// ContractNum gets exactly three empty slots because WriteXml and Parse index positions 0
        /// to 2 directly; the search texts start empty rather than null, and IncludeContract starts
        /// true.
        /// </summary>
        public ContractSearchVO() {
            this.ContractNum = new string[] { "", "", "" };
            this.IncludeContract = true;
            this.PersonSearch_FirstName = "";
            this.InstitutionSearch_AddressCity = "";
            this.InstitutionSearch_AddressLine1 = "";
            this.InstitutionSearch_InstitutionName = "";
            this.PersonSearch_Title = "";
            this.PersonSearch_LastName = "";

        }

        #region Properties

        public Guid UserId { get; set; }

        /// <summary>
        /// Must hold at least three entries, and Parse writes into this array instead of replacing
        /// it.
        /// </summary>
        public string[] ContractNum { get; set; }

        /// <summary>
        /// CostCenters and Suppliers are neither written by WriteXml nor read by Parse.
        /// </summary>
        public ArrayList CostCenters { get; set; }

        public ArrayList Suppliers {get; set;}

        /// <summary>
        /// Only the Id, FirstName, LastName and SortName of this person are serialized, inside
        /// BUM/PersonVO.
        /// </summary>
        public PersonVO Bu { get; set; }

        /// <summary>
        /// States and Types are untyped lists, and WriteXml casts each element to CoStateTypeVO or
        /// CoTypeVO, so any other element type throws InvalidCastException.
        /// </summary>
        public ArrayList States { get; set; }

        public ArrayList Types { get; set; }

		/// <summary>
		/// For each owner, WriteXml needs Person and Person.OrgUnits to be set, because it reads
		/// them without null checks.
		/// </summary>
		public List<UserVO> Owners { get; set; }


		/// <summary>
		/// After Parse, a missing or unreadable SignedFrom becomes DateTime.MinValue and SignedTo
		/// becomes DateTime.MaxValue, which leaves that side of the range open.
		/// </summary>
		public DateTime SignedFrom { get; set; }

		public DateTime SignedTo { get; set; }

		/// <summary>
		/// IncludeContract, IncludeExpDiary, ExpenseTypes and ExpenseStatusList are not serialized,
		/// so ReadXml leaves them at the values the instance already had.
		/// </summary>
		public Boolean IncludeContract { get; set; }

        public Boolean IncludeExpDiary { get; set; }

        public List<TypeVO> ExpenseTypes { get; set; }

        public String ExpenseStatusList { get; set; }

		/// <summary>
		/// The person and institution search texts are written as plain elements and read back as
		/// empty strings when they are absent.
		/// </summary>
		public String PersonSearch_FirstName { get; set; }

		public String PersonSearch_LastName { get; set; }

		public String PersonSearch_Title { get; set; }

		public String InstitutionSearch_InstitutionName { get; set; }

		public String InstitutionSearch_AddressLine1 { get; set; }

		public String InstitutionSearch_AddressCity { get; set; }
		/// <summary>
		/// Only the Id of each selected org unit is serialized, and Parse rebuilds each one as an
		/// OrgUnitVO that carries just that Id.
		/// </summary>
		public List<OrgUnitVO> SelectedOrgUnits { get; set; }
		#region Nov 2016
		/// <summary>
		/// Not serialized by WriteXml or Parse.
		/// </summary>
		public Boolean SortByChangeDate { get;set; }
        #endregion
        #endregion
        /// <summary>
        /// Returns null, which IXmlSerializable allows when no schema is supplied.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// A null reader leaves the instance unchanged. If the loaded root is named neither
        /// ContractSearchVO nor ContractSearch, node is null; every section of Parse then fails
        /// inside its own try and takes its default.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            if (reader == null)
                return;

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(reader);

            XmlNode node = xDoc.SelectSingleNode("ContractSearchVO") ?? xDoc.SelectSingleNode("ContractSearch");

            Parse(node);
        }

        /// <summary>
        /// A null writer writes nothing. Parse finds each element by name, so the element names
        /// here must match the paths Parse selects.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            if (writer == null)
                return;

            writer.WriteElementString("UserId", UserId.ToString());
            writer.WriteElementString("ContractNum0", this.ContractNum[0]);
            writer.WriteElementString("ContractNum1", this.ContractNum[1]);
            writer.WriteElementString("ContractNum2", this.ContractNum[2]);
            
            // With Bu null the BUM element is left out, and Parse then sets Bu to an empty
            // PersonVO, so a null Bu comes back non-null.
            if (this.Bu != null)
            {
                writer.WriteStartElement("BUM");

                writer.WriteStartElement("PersonVO");  //BE
                writer.WriteElementString("Id", Bu.Id.ToString());
                writer.WriteElementString("FirstName", Bu.FirstName);
                writer.WriteElementString("LastName", Bu.LastName);
                writer.WriteElementString("SortName", Bu.SortName);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }            

            // A null list and an empty list both write no Owners element, and both read back as an
            // empty list.
            if (this.Owners != null && Owners.Count > 0)
            {
                writer.WriteStartElement("Owners");
                foreach (UserVO oVO in Owners)
                {
                    writer.WriteStartElement("UserVO");
                    writer.WriteElementString("Id", oVO.Id.ToString());
                    writer.WriteElementString("UserName", oVO.UserName);

                    writer.WriteStartElement("Person");

                    writer.WriteElementString("Id", oVO.Person.Id.ToString());
                    writer.WriteElementString("SortName", oVO.Person.SortName);

                    #region OrgUnits
                    writer.WriteStartElement("OrgUnits");
                    foreach (BEOrgUnitVO ouVO in oVO.Person.OrgUnits)
                    {
                        writer.WriteStartElement("BEOrgUnitVO");  //BE

                        writer.WriteElementString("Id", ouVO.Id.ToString());

                        writer.WriteStartElement("OrgUnit");
                        writer.WriteElementString("Id", ouVO.OrgUnit.Id.ToString());
                        writer.WriteElementString("OrgUnitName", ouVO.OrgUnit.OrgUnitName);
                        writer.WriteEndElement();

                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    #endregion
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            // Written as day/month/year. Parse reads this exact form back in the current culture,
            // so for example 03/04/2024 comes back as 3 April under a month-first culture too.
            writer.WriteElementString("SignedFrom", SignedFrom.ToString("dd/MM/yyyy"));
            writer.WriteElementString("SignedTo", SignedTo.ToString("dd/MM/yyyy"));

            #region Type & State
            // Null entries in States are skipped, so a list holding only nulls still writes an
            // empty States element.
            if (this.States != null && this.States.Count > 0)
            {
                writer.WriteStartElement("States");
                foreach (CoStateTypeVO vo in this.States)
                {
                    if (vo != null)
                    {
                        writer.WriteStartElement("CoStateTypeVO");  //BE
                        writer.WriteElementString("Id", vo.Id.ToString());
                        writer.WriteElementString("SortNo", vo.SortNo.ToString());
                        writer.WriteElementString("TypeKey", vo.TypeKey);
                        writer.WriteElementString("TypeName", vo.TypeName);
                        writer.WriteElementString("BeTypeNumber", vo.BeTypeNumber.ToString());
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
            }

            // Unlike in States, entries here are not null-checked, so a null entry throws
            // NullReferenceException when its Id is read.
            if (this.Types != null && this.Types.Count > 0)
            {
                writer.WriteStartElement("Types");
                foreach (CoTypeVO vo in this.Types)
                {
                    writer.WriteStartElement("CoTypeVO");  //BE
                    writer.WriteElementString("Id", vo.Id.ToString());
                    writer.WriteElementString("SortNo", vo.SortNo.ToString());
                    writer.WriteElementString("TypeKey", vo.TypeKey);
                    writer.WriteElementString("TypeName", vo.TypeName);
                    writer.WriteElementString("BeTypeNumber", vo.BeTypeNumber.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            #endregion

            #region OrgUnits
            if (SelectedOrgUnits != null && SelectedOrgUnits.Count > 0)
            {
                writer.WriteStartElement("SelectedOrgUnits");
                foreach (OrgUnitVO vo in SelectedOrgUnits)
                    writer.WriteElementString("OrgUnitVO", vo.Id.ToString());
                writer.WriteEndElement();
            }
            #endregion

            writer.WriteElementString("PersonSearch_FirstName", this.PersonSearch_FirstName);
            writer.WriteElementString("PersonSearch_LastName", this.PersonSearch_LastName);
            writer.WriteElementString("PersonSearch_Title", this.PersonSearch_Title);
            writer.WriteElementString("InstitutionSearch_InstitutionName", this.InstitutionSearch_InstitutionName);
            writer.WriteElementString("InstitutionSearch_AddressLine1", this.InstitutionSearch_AddressLine1);
            writer.WriteElementString("InstitutionSearch_AddressCity", this.InstitutionSearch_AddressCity);

            // Each condition's CompareType is turned into text by ColumnCondition.GetOperator and
            // read back by its string overload in Parse, and ReferenceId is written as Guid text.
            if (this.CoFieldConditions != null && this.CoFieldConditions.Count > 0)
            {
                writer.WriteStartElement("Conditions");
                foreach (ColumnCondition con in this.CoFieldConditions)
                {
                    writer.WriteStartElement("Condition");
                    writer.WriteElementString("ColumnName", con.ColumnName);
                    writer.WriteElementString("CompareType", ColumnCondition.GetOperator(con.CompareType));
                    writer.WriteElementString("DataType", con.DataType);
                    writer.WriteElementString("ReferenceId", con.ReferenceId.ToString());
                    writer.WriteElementString("Value", con.Value);

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Fills this instance from node. Each section catches every exception, including those
        /// from a null node, a missing element or a bad Guid or number, and puts in that section's
        /// default instead. The method relies on ContractNum already holding three slots. When it
        /// returns, Bu, Owners, States, Types, SelectedOrgUnits and CoFieldConditions are never
        /// null.
        /// </summary>
        public void Parse(XmlNode node)
        {
            #region UserId
            try
            {
                // A missing or malformed UserId becomes Guid.Empty.
                UserId = new Guid(node.SelectSingleNode("UserId").InnerText);
            }
            catch
            {
                UserId = new Guid();
            }
            #endregion

            #region ContractNum
            try
            {
                // Each slot is read on its own, so one missing slot becomes empty and the other
                // two are not affected.
                ContractNum[0] = node.SelectSingleNode("ContractNum0").InnerText;
            }
            catch
            {
                ContractNum[0] = "";
            }
            try
            {
                ContractNum[1] = node.SelectSingleNode("ContractNum1").InnerText;
            }
            catch
            {
                ContractNum[1] = "";
            }
            try
            {
                ContractNum[2] = node.SelectSingleNode("ContractNum2").InnerText;
            }
            catch
            {
                ContractNum[2] = "";
            }
            #endregion

            #region BU
            try
            {
                // Bu is replaced before reading. If there are several BUM/PersonVO nodes, each one
                // overwrites the same object and the last one wins; a failure part way through
                // leaves a fresh empty PersonVO.
                this.Bu = new PersonVO();
                foreach (XmlNode oldBu in node.SelectNodes("BUM/PersonVO"))
                {
                    this.Bu.Id = new Guid(oldBu.SelectSingleNode("Id").InnerText);
                    this.Bu.FirstName = oldBu.SelectSingleNode("FirstName").InnerText;
                    this.Bu.LastName = oldBu.SelectSingleNode("LastName").InnerText;
                    this.Bu.SortName = oldBu.SelectSingleNode("SortName").InnerText;
                }
            }
            catch
            {
                Bu = new PersonVO();
            }
            #endregion

            #region Date
            try{
	            // In a custom format the slash stands for the current culture's date separator,
	            // here as in WriteXml, so the text parses only when both sides used the same
	            // separator; otherwise the catch applies. A default date written as 01/01/0001
	            // reads back as MinValue, even for SignedTo.
	            this.SignedFrom = DateTime.ParseExact(node.SelectSingleNode("SignedFrom").InnerText, "dd/MM/yyyy", System.Globalization.CultureInfo.CurrentCulture);
            }
            catch {
                this.SignedFrom = DateTime.MinValue;
            }
            try
            {
                this.SignedTo = DateTime.ParseExact(node.SelectSingleNode("SignedTo").InnerText, "dd/MM/yyyy", System.Globalization.CultureInfo.CurrentCulture);
            }
            catch
            {
                this.SignedTo = DateTime.MaxValue;
            }
            #endregion

            #region Owners
            try
            {
                // A failure in any owner, such as a missing UserName or a bad Guid, empties the
                // whole list, so owners parsed before it are dropped as well: three owners with a
                // broken second one give none.
                this.Owners = new List<UserVO>();
                foreach (XmlNode oldOwner in node.SelectNodes("Owners/UserVO"))
                {
                    UserVO ownerVO = new UserVO();
                    ownerVO.Id = new Guid(oldOwner.SelectSingleNode("Id").InnerText);
                    ownerVO.UserName = oldOwner.SelectSingleNode("UserName").InnerText;

                    PersonVO perVO = new PersonVO();
                    perVO.Id = new Guid(oldOwner.SelectSingleNode("Person/Id").InnerText);
                    perVO.SortName = oldOwner.SelectSingleNode("Person/SortName").InnerText;
                    ownerVO.Person = perVO;

                    // The org units built here are attached to the person.
                    foreach (XmlNode oldBEOrgUnit in oldOwner.SelectNodes("Person/OrgUnits/BEOrgUnitVO"))
                    {
                        BEOrgUnitVO ouVO = new BEOrgUnitVO();
                        ouVO.Id = new Guid(oldBEOrgUnit.SelectSingleNode("Id").InnerText);
                        ouVO.OrgUnit = new OrgUnitVO();
                        ouVO.OrgUnit.Id = new Guid(oldBEOrgUnit.SelectSingleNode("OrgUnit/Id").InnerText);
                        ouVO.OrgUnit.OrgUnitName = oldBEOrgUnit.SelectSingleNode("OrgUnit/OrgUnitName").InnerText;
                        // Each org unit also points back to the same PersonVO instance that owns
                        // it.
                        ouVO.Person = perVO;
                        perVO.OrgUnits.Add(ouVO);
                    }
                    this.Owners.Add(ownerVO);
                }
            }
            catch
            {
                Owners = new List<UserVO>();
            }
            #endregion

            #region States
            //<CoStateTypeVO>
            //    <Id>c4b5cfc2-06a0-482e-9893-04fea6a5110b</Id>
            //    <SortNo>0</SortNo>
            //    <TypeKey>Active</TypeKey>
            //    <TypeName>Aktiv</TypeName>
            //    <BeTypeNumber>6100</BeTypeNumber>
            //  </CoStateTypeVO>
            try
            {
                // As with owners, one malformed state empties the whole list, and SortNo and
                // BeTypeNumber must be integer text for Int32.Parse.
                this.States = new ArrayList();
                foreach (XmlNode oldState in node.SelectNodes("States/CoStateTypeVO"))
                {
                    CoStateTypeVO vo = new CoStateTypeVO();
                    vo.Id = new Guid(oldState.SelectSingleNode("Id").InnerText);
                    vo.SortNo = Int32.Parse(oldState.SelectSingleNode("SortNo").InnerText);
                    vo.TypeKey = oldState.SelectSingleNode("TypeKey").InnerText;
                    vo.TypeName = oldState.SelectSingleNode("TypeName").InnerText;
                    vo.BeTypeNumber = Int32.Parse(oldState.SelectSingleNode("BeTypeNumber").InnerText);
                    this.States.Add(vo);
                }
            }
            catch
            {
                States = new ArrayList();
            }
            #endregion

            #region Types
            try
            {
                // The same rules as for States apply, so one bad entry leaves Types empty.
                this.Types = new ArrayList();
                foreach (XmlNode oldType in node.SelectNodes("Types/CoTypeVO"))
                {
                    CoTypeVO vo = new CoTypeVO();
                    vo.Id = new Guid(oldType.SelectSingleNode("Id").InnerText);
                    vo.SortNo = Int32.Parse(oldType.SelectSingleNode("SortNo").InnerText);
                    vo.TypeKey = oldType.SelectSingleNode("TypeKey").InnerText;
                    vo.TypeName = oldType.SelectSingleNode("TypeName").InnerText;
                    vo.BeTypeNumber = Int32.Parse(oldType.SelectSingleNode("BeTypeNumber").InnerText);
                    this.Types.Add(vo);
                }
            }
            catch {
                Types = new ArrayList();
            }
            #endregion

            #region PersonSearch_FirstName
            try
            {
                // Each search text falls back to an empty string when its element is missing,
                // which matches the constructor's defaults.
                PersonSearch_FirstName = node.SelectSingleNode("PersonSearch_FirstName").InnerText;
            }
            catch
            {
                PersonSearch_FirstName = "";
            }
            #endregion

            #region PersonSearch_LastName
            try
            {
                PersonSearch_LastName = node.SelectSingleNode("PersonSearch_LastName").InnerText;
            }
            catch
            {
                PersonSearch_LastName = "";
            }
            #endregion

            #region PersonSearch_Title
            try
            {
                PersonSearch_Title = node.SelectSingleNode("PersonSearch_Title").InnerText;
            }
            catch
            {
                PersonSearch_Title = "";
            }
            #endregion

            #region InstitutionSearch_InstitutionName
            try
            {
                InstitutionSearch_InstitutionName = node.SelectSingleNode("InstitutionSearch_InstitutionName").InnerText;
            }
            catch
            {
                InstitutionSearch_InstitutionName = "";
            }
            #endregion

            #region InstitutionSearch_AddressLine1
            try
            {
                InstitutionSearch_AddressLine1 = node.SelectSingleNode("InstitutionSearch_AddressLine1").InnerText;
            }
            catch
            {
                InstitutionSearch_AddressLine1 = "";
            }
            #endregion
			#region InstitutionSearch_AddressCity
			try
            {
                InstitutionSearch_AddressCity = node.SelectSingleNode("InstitutionSearch_AddressCity").InnerText;
            }
            catch
            {
                this.InstitutionSearch_AddressCity = "";
            }
            #endregion
			#region OrgUnits
            try
            {
                // Each entry's text must be a Guid, and one bad value leaves the whole selection
                // empty.
                this.SelectedOrgUnits = new List<OrgUnitVO>();
                foreach (XmlNode nd in node.SelectNodes("SelectedOrgUnits/OrgUnitVO"))
                {
                    this.SelectedOrgUnits.Add(new OrgUnitVO(new Guid(nd.InnerText)));
                }
            }
            catch
            {
                this.SelectedOrgUnits = new List<OrgUnitVO>();
            }
            #endregion

            #region Conditions

            try
            {
                // Each condition needs all five child elements, and a missing one or a ReferenceId
                // that is not a Guid empties the whole list.
                this.CoFieldConditions = new List<ColumnCondition>();
                foreach (XmlNode condition in node.SelectNodes("Conditions/Condition"))
                {
                    ColumnCondition cc = new ColumnCondition();
                    cc.ColumnName = condition.SelectSingleNode("ColumnName").InnerText;
                    cc.CompareType = ColumnCondition.GetOperator(condition.SelectSingleNode("CompareType").InnerText);
                    cc.DataType = condition.SelectSingleNode("DataType").InnerText;
                    cc.ReferenceId = new Guid(condition.SelectSingleNode("ReferenceId").InnerText);
                    cc.Value = condition.SelectSingleNode("Value").InnerText;
                    CoFieldConditions.Add(cc);
                }
            }
            catch
            {
                CoFieldConditions = new List<ColumnCondition>();
            }
            #endregion
        }

        #region Parent
        /// <summary>
        /// Not serialized by WriteXml or Parse.
        /// </summary>
        public ContractVO ParentContract { get; set; }
        #endregion

        #region Publick Properties
        /// <summary>
        /// AndFieldsCondition and CommissionForContractId are not serialized, while
        /// CoFieldConditions travels as the Conditions element.
        /// </summary>
        public Boolean AndFieldsCondition { get; set; }
        public List<ColumnCondition> CoFieldConditions { get; set; }
        public Guid CommissionForContractId { get; set; } 
        #endregion
    }//end class
}
