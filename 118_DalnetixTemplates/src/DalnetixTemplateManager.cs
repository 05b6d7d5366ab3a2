/*
 * Adds nothing to DalnetixBinaryTemplateManager and loads templates the same way under another
 * type name.
 */
using Welvolor.Templates;
using System.Xml.Serialization;

namespace Dalnetix.Templates;

public class DalnetixTemplateManager : DalnetixBinaryTemplateManager
{
}
