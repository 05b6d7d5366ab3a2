/*
 * Wraps one SpecializationVO and hands storage to the SpecializationDO singleton: getList fetches
 * every specialization, Save writes the wrapped values together with the changing user, and
 * mapListToString joins names for display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;
using Seltevan.Common.Utils;

namespace TelsaVio.Core.Objects
{
	/// <summary>
	/// Summary description for SpecializationBO.
	/// </summary>
	public class SpecializationBO : IBusinessObject
	{

		#region private attributes 
		private SpecializationVO _vo = new SpecializationVO();
		#endregion

        #region constructor
        public SpecializationBO()
        {}
		public SpecializationBO(SpecializationVO pVO) 
		{
			// A null argument is replaced by an empty value object, so Values is never null right
			// after construction, although the Values setter still accepts null.
			_vo =(pVO==null? new SpecializationVO():pVO); 
		}
		#endregion

		#region Properties
		public SpecializationVO Values
		{
			get {return _vo;}
			set {_vo = value;}
		}
		public IValueObject ValuesVO { get { return _vo;} }
		#endregion

        #region Map list to string
        public static string mapListToString(IEnumerable<SpecializationVO> pList)
        {
            string result = "";
            foreach (SpecializationVO item in pList)
            {
                // The separator is added only once result is non-empty, so names A and B give "A;
                // B"; an empty first name keeps result empty, so the next name gets no leading
                // separator.
                result += (result.Equals("") ? "" : "; ") + item.SpecializationName;
            }
            return result;
        }


        #endregion

        /// <summary>
        /// Retrieves all specializations as a List
        /// </summary>
        /// <returns>The list of specializations</returns>
        public  List<SpecializationVO> getList()
        {
            List<SpecializationVO> list;
            list = SpecializationDO.Instance.getList();

            return list;
        }
		#region Save _vo specialization
		/// <summary>
		/// Save operation
		/// </summary>
		/// <param name="changeUser">user who makes changes</param>
		public void Save(UserVO changeUser)
		{
			SpecializationDO.Instance.Save(this.Values, changeUser);
		}
		#endregion

	}
}
