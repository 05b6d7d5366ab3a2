/*
 * Twelve attribute kinds, numbered 0 to 11 in declaration order, with Text as 0.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.ModuleSettings;

public enum AttributeType
{
	Text,
	Integer,
	Datetime,
	Boolean,
	Color,
	Item,
	List,
	Dictionary,
	Complex,
	Comment,
	Decimal,
	CData
}
