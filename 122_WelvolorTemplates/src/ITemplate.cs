/*
 * Describes a stored template: identity fields, an untyped Data payload, an optional parent and
 * linked resources.
 */
using System.Collections.Generic;

namespace Welvolor.Templates;

public interface ITemplate
{
	string Id { get; set; }
	string Name { get; set; }
	string Extension { get; set; }
	string Description { get; set; }
	object Data { get; set; }
	ITemplate Parent { get; set; }
	IList<LinkedResource> Resources { get; set; }
}
