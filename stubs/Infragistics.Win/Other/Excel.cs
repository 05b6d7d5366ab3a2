// Stand-in for Infragistics.Documents.Excel (Infragistics Excel document library, used with the
// grid exporter): workbook and worksheets.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
    public class Workbook
    {
    }

    public class Worksheet
    {
    }
}
