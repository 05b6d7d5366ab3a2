/*
 * Pairs a Provider value with a display name; the parameterless constructor leaves DisplayName
 * null.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequest
{
	public class UpdateRequestProviderVO
	{
		public UpdateRequestProviderVO()
		{ }

		public UpdateRequestProviderVO(Provider pType, string pName)
		{
			this.ProviderType = pType;
			this.DisplayName = pName;
		}

		public Provider ProviderType { get; set; }

		public string DisplayName { get; set; }
	}

}
