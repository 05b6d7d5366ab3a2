/*
 * Person entity holding names, titles, identifiers, birth data, country and links to users and
 * workplaces. Through IChangeLogObject it reports a fixed set of tracked fields: GetChangeLogs
 * pairs each one with a database column name and its current value. GetInsertLogs and
 * GetDeleteLogs return null, so this class supplies no field-level entries for inserts or deletes.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using System.Xml.Serialization;

namespace Dalnetix.Common.Domain
{
	#region Class: Person

	/// <summary>
	///   Person is a table for eriditp entities which represents a person.
	///   Entity identifies by column - ENTKEY.
	///   Person inherited from the 'BaseObject' type.
	/// </summary>
	[Serializable]
	public class Person : BaseObject, IChangeLogObject
	{
		#region Constructors

		public Person()
		{
			BeTypeNumber = 10;
			// Users starts as an empty list. Workplaces is not set here and stays null until it is
			// assigned.
			Users = new List<User>();
		}

		#endregion

		#region Methods

		#endregion

		#region Properties

		public virtual string Data { get; set; }

		public virtual string FirstName { get; set; }

		public virtual string Gender { get; set; } //Column name - GENDER_0010

		public virtual string Idno1 { get; set; }

		public virtual string Idno2 { get; set; }

		public virtual string Idno3 { get; set; }

		public virtual string LastName { get; set; }

		public virtual string MiddleName { get; set; }

		public virtual bool? Pdagree { get; set; }

		public virtual DateTime? Pdagreedate { get; set; }

		public virtual string PrintName { get; set; }

		public virtual string SortName { get; set; }

		public virtual string Title1 { get; set; }

		public virtual string Title2 { get; set; }

		public virtual DramerexType PersonType { get; set; }

		public virtual IList<User> Users { get; set; }

		public virtual IList<Workplace> Workplaces { get; set; }
		
		public virtual DateTime? BirthDate { get; set; }

		public virtual GeoUnit Country { get; set; }

		public virtual string BirthNumber { get; set; }

		public virtual string Ico { get; set; }
		#endregion

        #region IChangeLogObject member
        /// <summary>
        /// Returns eight entries built from the current property values. Middle name, print name,
        /// sort name, Idno1–3, Data, Pdagree and Ico are not tracked, so changes to them produce no
        /// entry.
        /// </summary>
        public virtual List<ChangeLogElement> GetChangeLogs()
        {
            // Country is logged by its Id. The null-conditional gives a null NewValue when no
            // country is set, instead of throwing.
            var list = new List<ChangeLogElement>{
                    new ChangeLogElement { ColumnName = "FNAME_0010", PropertyName = "FirstName", NewValue = FirstName },
                    new ChangeLogElement { ColumnName = "LNAME_0010", PropertyName = "LastName", NewValue = LastName },
                    new ChangeLogElement { ColumnName = "TITLE1_0010", PropertyName = "Title1", NewValue = Title1 },
                    new ChangeLogElement { ColumnName = "TITLE2_0010", PropertyName = "Title2", NewValue = Title2 },
                    new ChangeLogElement { ColumnName = "BIRTHDATE_0010", PropertyName = "BirthDate", NewValue = BirthDate },
                    new ChangeLogElement { ColumnName = "RC_0010", PropertyName = "BirthNumber", NewValue = BirthNumber },
                    new ChangeLogElement { ColumnName = "GENDER_0010", PropertyName = "Gender", NewValue = Gender },
                    new ChangeLogElement { ColumnName = "ID_0110_COUNTRY", PropertyName = "Country", NewValue = Country?.Id}

            };
            return list;

        }

        public virtual List<ChangeLogElement> GetInsertLogs()
        {
            // Callers get null here, not an empty list, so they must check for null before they
            // iterate.
            return null;
        }

        public virtual List<ChangeLogElement> GetDeleteLogs()
        {
            return null;
        }
        #endregion
    }
	#endregion
}
