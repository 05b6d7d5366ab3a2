/*
 * Request whose only specific part is naming getRep as the request's method.
 */
namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia
{
	internal class RepRequest : Request
	{
		public override MethodType Method
		{
			get { return MethodType.getRep; }
		}
	}
}
