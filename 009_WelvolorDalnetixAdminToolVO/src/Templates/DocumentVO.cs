/*
 * Holds one string payload in Data, stored in the protected _data field.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.Templates
{
	public class DocumentVO
	{
		protected string _data;

		public string Data
		{
			get {return _data;}
			set {_data = value;}
		}

		public DocumentVO()
		{
		}
	}
}
