/*
 * Default ITemplate with virtual properties; TextData views Data as a string, reading null for any
 * other Data, and Resources starts as an empty list.
 */
using System.Collections.Generic;
namespace Welvolor.Templates;

public class Template : ITemplate
{

	public virtual string Id { get; set; }
	
	public virtual string Name { get; set; }

	public virtual string Extension { get; set; }

	public virtual string Description { get; set; }

	public virtual object Data { get; set; }

	public virtual string TextData
	{
		get => Data as string;
		set => Data = value;
	}

	public virtual ITemplate Parent { get; set; }

	public virtual IList<LinkedResource> Resources { get; set; } = new List<LinkedResource>();
}
