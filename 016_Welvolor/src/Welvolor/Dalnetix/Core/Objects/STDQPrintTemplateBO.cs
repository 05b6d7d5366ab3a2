/*
 * Holds one STDQPrintTemplateVO behind Values and ValuesVO, and forwards template lookups to the
 * STDQPrintTemplateDO singleton.
 */
using System.Collections.Generic;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
    public class STDQPrintTemplateBO : IBusinessObject
    {
        private STDQPrintTemplateVO _vo = new STDQPrintTemplateVO();

        #region -properties-
        public STDQPrintTemplateVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

		public IValueObject ValuesVO { get { return _vo; } }
		#endregion -properties-

		#region -constructors-
		public STDQPrintTemplateBO()
        {
        }

        public STDQPrintTemplateBO(STDQPrintTemplateVO pVO)
        {
            // A null input falls back to a new value object, matching the field initializer that
            // the parameterless constructor relies on.
            _vo = (pVO == null) ? new STDQPrintTemplateVO() : pVO;
        }
        #endregion -constructors-

        /// <summary>
        /// Does not read or update the held value object; the found template is only returned.
        /// </summary>
        public STDQPrintTemplateVO GetTemplateBySTDQ(StdQuestionaireVO pSTDQ)
        {
            return STDQPrintTemplateDO.Instance.GetTemplateBySTDQ(pSTDQ);
        }

        public static List<STDQPrintTemplateVO> List()
        {
            return STDQPrintTemplateDO.Instance.List();
        }
    }
}
