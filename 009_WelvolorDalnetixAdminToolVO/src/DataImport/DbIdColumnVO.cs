/*
 * Pairs a key with a list of Guid values that is created on first access.
 */
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.DataImport {

	/**
	 * Image = >ELU_DB_ID_COLUMNS
	 */
	public class DbIdColumnVO {

		public String Key { get; set;}

		private List<Guid> values { get; set; }

		public List<Guid> Values {
			get {
				if (@values==null)
					@values=new List<Guid>();
				return @values;
			}
			set { @values = value; }
		}

		
		/// <summary>
		/// Values are copied into a new list, so adding to or removing from the clone's list leaves
		/// this one unchanged.
		/// </summary>
		public DbIdColumnVO Clone() {
			return new DbIdColumnVO() {
				Key = this.Key,
				Values = new List<Guid>(this.Values)
			};
		}
	}
}
