/*
 * Registers the Spring.NET object definitions for message and resource lookup, then an AOP
 * auto-proxy setup. A ResourceManager holds four providers that it references by name, in list
 * order: the database provider with prefix "Mobile", two resx providers and the expression
 * provider. An alias lets lookups by the interface name reach the same manager. A separate
 * ResourceSetMessageSource searches three named resource sets. The inheritance-based AOP
 * configurer, with order 2, wraps every object whose name ends in "Worker" with the transaction,
 * flush and logging interceptors.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using Spring.Context;
using Spring.Context.Support;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;
using Spring.Globalization.Localizers;
using Spring.Aop.Framework.AutoProxy;
using Dalnetix.Core;
using Dalnetix.Resources;

namespace Dalnetix.Config
{
	public static partial class SpringFluentConfig
	{
		// DEFINES BEANS FOR THE Spring.NET CONTEXT
		// A NAME FOR EACH It AND A CLASS IT'S OBJECT INSTANCE SHOULD REFER TO
		public static void Init_managers(IConfigurableApplicationContext ctx)
		{
			// Register all providers for resources
			ContextRegistrations.RegisterNamed<ResourceManager>(ctx, @"ResourceManager")
				.BindProperty(x => x.Providers)
					.ToList(
						Def.Reference<IResourceProvider>("ResourceDBProvider"),
						Def.Reference<IResourceProvider>("ResxResourceProvider"),
						Def.Reference<IResourceProvider>("ResxResourceProviderWinClient"),
						Def.Reference<IResourceProvider>("ResourceExpProvider")
					);
			// Locator.GetMessage resolves the manager by its interface's name
			ContextRegistrations.RegisterNamedAlias<IResourceManager>(ctx, @"IResourceManager").ToRegistered<IResourceManager>(@"ResourceManager");

			// DBResourceProvider Settings
			ContextRegistrations.RegisterNamed<DBResourceProvider>(ctx, @"ResourceDBProvider")
				.BindProperty(x => x.Prefix).ToValue("Mobile");

			// Expression Provider
			ContextRegistrations.RegisterNamed<ExpressionProvider>(ctx, @"ResourceExpProvider");

			// ResxResourceProvider Settings
			ContextRegistrations.RegisterNamed<ResxResourceProvider>(ctx, @"ResxResourceProvider")
				.BindProperty(x => x.ResourceFile).ToValue(@"Dalnetix.Resources.SR.Messages")
				.BindProperty(x => x.Assembly).ToValue(@"Dalnetix.Resources");

			// This is the Resource Localizer
			ContextRegistrations.RegisterNamed<ResourceSetLocalizer>(ctx, @"localizer");

			// set locations for search for Ressource Files
			var messageSource = ContextRegistrations.RegisterNamed<ResourceSetMessageSource>(ctx, @"messageSource")
				.BindProperty(x => x.ResourceManagers)
					.ToValue(new List<object>()
						{
							"Dalnetix.Resources.SR.Messages, Dalnetix.Resources"
							,"Dalnetix.Common.Service.SR, Dalnetix.Common.Service"
							,"Dalnetix.ActivityCR.Service.SR, Dalnetix.ActivityCR.Service"
						});
			// With this set to true, a message code that none of the resource sets can resolve
			// comes back as the code text itself instead of raising an error.
			messageSource
				.BindProperty(x => x.UseCodeAsDefaultMessage).ToValue(true);

			// Same class as ResxResourceProvider but under its own name, so both definitions can
			// coexist with different resource files and assemblies. The manager's provider list
			// above refers to this one by name, in third place.
			ContextRegistrations.RegisterNamed<ResxResourceProvider>(ctx, @"ResxResourceProviderWinClient")
				.BindProperty(x => x.ResourceFile).ToValue(@"dalnetix.Client.Win.SharedStrings.Resources.Strings")
				.BindProperty(x => x.Assembly).ToValue(@"dalnetix.Client.Win.SharedStrings");

			// configure AOP
			ContextRegistrations.RegisterUniquelyNamed<InheritanceBasedAopConfigurer>(ctx)
				.BindProperty(x=>x.Order).ToValue( 2 )
				.BindPropertyNamed<IList>("ObjectNames").To(
					Def.List(
						Def.Value("*Worker")
					)
				)
				.BindPropertyNamed<string[]>("InterceptorNames").ToValue(
					new string[]
					{
						"transactionAdvice",
						"manualFlushPointcut",
						"loggingAdvice"
					}
				);
		}
	}
}
