/*
 * Renders Razor text templates to UTF-8 HTML through one shared RazorEngine. The template text is
 * compiled with references to the assemblies of the given types, optionally to all loaded
 * assemblies, and with the configured usings, then run with the data adapter as its model.
 * Compiled templates are cached by a SHA-256 hash of their text unless CacheCompiledTemplates is
 * turned off, so identical text compiles once per instance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using RazorEngineCore;
using Serilog;

namespace Welvolor.Templates;

public class RazorRender : IRender
{
	private static readonly ILogger Log = Serilog.Log.ForContext<RazorRender>();
	private IEnumerable<Type> _referencedTypes;
	/// <summary>
	/// Keyed only by the hex SHA-256 of the template text, so changing Usings or
	/// ReferenceLoadedAssemblies later does not recompile entries already cached.
	/// </summary>
	private readonly ConcurrentDictionary<string, RazorEngineCore.IRazorEngineCompiledTemplate> _cache;

	private static readonly RazorEngine Engine = new RazorEngine();
	
	public RazorRender(IEnumerable<Type> referencedAssemblies)
	{
		_referencedTypes = referencedAssemblies;
		_cache = new ConcurrentDictionary<string, IRazorEngineCompiledTemplate>();
		Usings = Array.Empty<string>();
		CacheCompiledTemplates=true;
	}

	public IEnumerable<string> Usings { get; set; }


	public bool ReferenceLoadedAssemblies { get; set; }

	public bool CacheCompiledTemplates { get; set; }


	public void Render(ITemplate template, IDataAdapter data, System.IO.Stream writer)
	{
		if (template.Data is not string textData)
			throw new TemplateException("Expected text data");

		// On concurrent first calls GetOrAdd may compile the same text more than once, but only
		// one compiled result is kept.
		IRazorEngineCompiledTemplate compiled=CacheCompiledTemplates? ( _cache.GetOrAdd(Hash(textData), _ =>
			Engine.Compile(textData, Builder))) : Engine.Compile(textData,Builder);

		string html = compiled.Run(data);

		Log.Debug(html);
		
		var bytes= Encoding.UTF8.GetBytes(html);
		writer.Write(bytes,0,bytes.Length);
	}

	private void Builder(IRazorEngineCompilationOptionsBuilder builder)
	{
		if (ReferenceLoadedAssemblies)
		{
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				try
				{
					// Do not add unloaded assemblies
					if (!assembly.IsDynamic && !string.IsNullOrEmpty(assembly.Location))
						builder.AddAssemblyReference(assembly);
				}
				catch
				{
					// no reason to break, no need to log because if this happens - will be a lot
				}
			}
		}
		
		foreach (Type type in _referencedTypes)
		{
			builder.AddAssemblyReference(type.Assembly);
		}

		foreach (var @using in Usings)
		{
			builder.AddUsing(@using);
		}
	}

	private static string Hash(string text)
	{
		return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
	}
}
