/*
 * Request whose only specific part is naming getProduct as the request's method.
 */
namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia
{
	internal class ProductRequest : Request
	{
		public override MethodType Method
		{
			get { return MethodType.getProduct; }
		}
	}
}
