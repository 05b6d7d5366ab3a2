/*
 * Contract for any object identified by a settable Guid Id.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.Common;

public interface IVO
{
	Guid Id { get; set; }
}
