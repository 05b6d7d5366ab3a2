using System;


using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;

namespace Welvolor.Dalnetix.AdminTool.VO.DataCheck
{
	/// <summary>
	/// Summary description for DataCheckValidation.
	/// This is not a Valuboject, cause there is no need for a table in database.
	/// This class is the result of a validation of all Data Checks.
	/// </summary>
	[Serializable()]
    public struct DataCheckValidation
    {
        /// <summary>
        /// Value-type result. The default instance has Valid set to false and a null ErrorLog.
        /// </summary>
        public Boolean Valid;
        public string ErrorLog;

        public DataCheckValidation(Boolean valid, string errorLog)
        {
            this.Valid = valid;
            this.ErrorLog = errorLog;
        }
    }
}
