/*
 * Eight value kinds with StringValue tags. Some tags differ from their names: WholeNumber reads
 * "Integer" and DecimalNumber reads "Decimal".
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.Tracking;

public enum ItemValueType
{
	[StringValue("String")]
	String,
	[StringValue("Integer")]
	WholeNumber,
	[StringValue("Decimal")]
	DecimalNumber,
	[StringValue("Double")]
	Double,
	[StringValue("Date")]
	Date,
	[StringValue("Time")]
	Time,
	[StringValue("Boolean")]
	Bool,
	[StringValue("List")]
	List
}
