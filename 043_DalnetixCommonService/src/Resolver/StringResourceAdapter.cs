/*
 * Hands the resolver the Resources string exactly as assigned.
 */
using Dalnetix.Core;

namespace Dalnetix.Common.Service.Resolver
{
	public class StringResourceAdapter : IConfigurationAdapter
	{

		public string Resources { get; set; }

		public string GetAsString()
		{
			return Resources;
		}
	}
}
