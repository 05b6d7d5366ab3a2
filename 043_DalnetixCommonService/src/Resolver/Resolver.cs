/*
 * Spring-backed resolver that builds its object container lazily from XML text supplied by its
 * configuration adapters. On first use of Context, each adapter's non-blank string becomes a UTF-8
 * resource, and together they form a child XmlApplicationContext whose parent is the injected
 * ApplicationContext. When no adapter supplies text, the injected context is used directly. The
 * Resolve and ContainsObject methods all go through Context, so Providers and ApplicationContext
 * must be set before the first lookup.
 */
using Dalnetix.Core;
using Spring.Context;
using Spring.Context.Support;
using Spring.Core.IO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dalnetix.Common.Service.Resolver
{
	public class Resolver : IResolver, IApplicationContextAware, IDisposable
	{
		/// <summary>
		/// Static, so every Resolver instance shares one lock while building its context.
		/// </summary>
		private static readonly object m_lock = new object();

		private IApplicationContext m_context;

		public Resolver()
		{
		}

		#region IResolver Members

		public string Name { get; set; }

		public IList<IConfigurationAdapter> Providers { get; set; }

		public IApplicationContext Context
		{
			get
			{
				lock (m_lock)
				{
					// The build runs once; later calls return the cached context.
					if (m_context == null)
					{
						IList<IResource> resources = new List<IResource>();
						if (Providers != null)
					    {
					        foreach (IConfigurationAdapter p in Providers)
					        {
					            string s = p.GetAsString();
					            // Blank adapter output is skipped, so an empty adapter adds no
					            // resource.
					            if (string.IsNullOrWhiteSpace(s))
					                continue;
					            IResource r = new StringResource(s,Encoding.UTF8);
					            resources.Add(r);
					        }
					    }
                        if (resources.Any())
                        {
                            XmlApplicationContextArgs appctx = new XmlApplicationContextArgs
                            {
                                CaseSensitive = true,
                                ConfigurationResources = resources.ToArray(),
                                Name = GetResolverName(),
                                Refresh = true,
                                ParentContext = ApplicationContext
                            };
                            // Objects not defined in these resources are looked up in the parent
                            // ApplicationContext.
                            m_context = new XmlApplicationContext(appctx);
                        }
                        else
                        {
                            m_context = ApplicationContext;
                        }
					}
					return m_context;
				}
			}
		}

		public IApplicationContext ApplicationContext { get; set; }

		public T Resolve<T>()
		{
			Type t = typeof(T);
			// The object is looked up by the simple type name, so Resolve<GdprValidationManager>()
			// asks for "GdprValidationManager".
			return (T)Context.GetObject(t.Name, t);
		}

		public object Resolve(string name)
		{
			return Context.GetObject(name);
		}

		public T Resolve<T>(string name)
		{
			Type t = typeof(T);
			return (T)Context.GetObject(name, t);
		}

		public bool ContainsObject(string name)
		{
			IApplicationContext ctx = Context;
			// Walks up the parent chain, checking definitions and registered objects at each
			// level, and returns false only after the topmost context.
			while (ctx != null)
			{
				if (ctx.ContainsObjectDefinition(name) || ctx.ContainsObject(name))
					return true;
				ctx = ctx.ParentContext;
			}
			return false;
		}

		public bool ContainsObject<T>()
		{
			string name = typeof(T).Name;
			return ContainsObject(name);
		}

		#endregion

		private string GetResolverName()
		{
			if (string.IsNullOrEmpty(Name))
				return "SpringDependencyResolver";
			return Name;
		}

		#region IDisposable Members

		/// <summary>
		/// Disposes whichever context Context built, including the injected ApplicationContext when
		/// no adapter supplied text.
		/// </summary>
		public void Dispose()
		{
			if (m_context != null)
				m_context.Dispose();
		}

		#endregion
	}
}
