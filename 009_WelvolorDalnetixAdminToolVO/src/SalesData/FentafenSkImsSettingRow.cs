/*
 * Holds one mapping setting, scoped by a business-unit Guid, that links an input product name to
 * an output product name together with molecule and package text.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.SalesData;

public class FentafenSkImsSettingRow
{
    public Guid BuId { get; set; }
    public string ImsProduct { get; set; }
    public string OutputProduct { get; set; }
    public string Molecule { get; set; }
    public string Package { get; set; }
}
