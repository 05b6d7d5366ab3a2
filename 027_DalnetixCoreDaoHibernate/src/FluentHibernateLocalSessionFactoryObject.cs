/*
 * A session factory object that, during configuration post-processing, first writes three values
 * into NHibernate's static GlobalProperties dictionary, reached through reflection on a non-public
 * field of Environment. command_timeout and max_fetch_depth come from the configuration, with
 * defaults of 30 and 5, and the proxy factory class name is copied as it is. It then runs the base
 * post-processing and finally loads hbm and Fluent mappings into the same Configuration.
 */
using FluentNHibernate.Cfg;
using Spring.Data.NHibernate;
using System;
using System.Collections.Generic;
using System.Reflection;
using FluentNHibernate.Conventions.Helpers;
using NHibernate.Cfg;
using NHibernate.Util;

namespace Dalnetix.Core.Dao.Hibernate
{
	public class FluentHibernateLocalSessionFactoryObject : LocalSessionFactoryObjectOverrideWithMerge 
	{
		public string[] FluentNhibernateMappingAssemblies { get; set; }

		protected override void PostProcessConfiguration(Configuration config)
		{
			var globalProperties = typeof(NHibernate.Cfg.Environment).GetField("GlobalProperties", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetField).GetValue(null) as Dictionary<string, string>;

			globalProperties["command_timeout"] = PropertiesHelper.GetString("command_timeout", config.Properties, "30");

			var proxyfactoryClassName = config.GetProperty("proxyfactory.factory_class");
			globalProperties["proxyfactory.factory_class"] = proxyfactoryClassName;

			globalProperties["max_fetch_depth"] = PropertiesHelper.GetString("max_fetch_depth", config.Properties, "5");

			base.PostProcessConfiguration(config);

			var fluentConfiguration = Fluently.Configure(config)
				.ProxyFactoryFactory(proxyfactoryClassName)
				.Mappings(m =>
				{
					// FluentNhibernateMappingAssemblies must be set, because a null array throws
					// here; each named assembly supplies both hbm and Fluent mappings, and the
					// Fluent ones get no default cascade.
					foreach (var fluentAssembly in FluentNhibernateMappingAssemblies)
					{
						m.HbmMappings.AddFromAssembly(Assembly.Load(fluentAssembly));
						m.FluentMappings.
					AddFromAssembly(Assembly.Load(fluentAssembly))
					.Conventions.
					Add(DefaultCascade.None());
					}
				});

			// BuildConfiguration applies the collected mappings to config, the object passed to
			// Fluently.Configure.
			fluentConfiguration.BuildConfiguration();
		}
	}
}
