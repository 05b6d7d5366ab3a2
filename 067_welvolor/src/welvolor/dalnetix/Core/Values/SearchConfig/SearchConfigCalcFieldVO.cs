/*
 * Describes a calculated search field that adds an equation and a FieldType to the common field
 * data, and files itself under a calculated group shared by its config.
 */
using TelsaVio.Core.Values;
using System;

namespace welvolor.dalnetix.Core.Values.SearchConfig
{
	public class SearchConfigCalcFieldVO : SearchConfigFieldVO
	{
		public const string GROUP_CAPTION = "TM - Calculated";

		private string _equation = "";

		public string Equation
		{
			get
			{
				return _equation;
			}
			set
			{
				_equation = value;
			}
		}

		public FieldType Type { get; set; }

		public SearchConfigCalcFieldVO(SearchConfigVO pParentConfig)
			: base(pParentConfig)
		{
			// The group is found by caption; if there is none, the group constructor adds a new
			// one to the config's Groups, so later calculated fields reuse it.
			base.Group = pParentConfig.Groups.Find((SearchConfigGroupVO g) => g.Caption == GROUP_CAPTION);
			if (base.Group == null)
			{
				SearchConfigGroupVO searchConfigGroupVO = new SearchConfigGroupVO(pParentConfig);
				searchConfigGroupVO.Caption = GROUP_CAPTION;
				base.Group = searchConfigGroupVO;
			}
		}

		public SearchConfigCalcFieldVO()
		{
		}

		/// <summary>
		/// The copy comes from the parameterless constructor, so it is added to no config.
		/// </summary>
		public override object Clone()
		{
			SearchConfigCalcFieldVO searchConfigCalcFieldVO = new SearchConfigCalcFieldVO();
			Clone(searchConfigCalcFieldVO);
			searchConfigCalcFieldVO.Equation = Equation;
			searchConfigCalcFieldVO.Type = Type;
			return searchConfigCalcFieldVO;
		}
	}
}
