/*
 * Looks up, stores and removes templates by a string key.
 */
namespace Welvolor.Templates;

public interface ITemplateManager
{
	ITemplate GetTemplate(string key);
	void CreateTemplate(ITemplate template);
	void RemoveTemplate(string key);
}
