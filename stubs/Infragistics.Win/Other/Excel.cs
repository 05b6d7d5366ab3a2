// Stand-in for Infragistics.Documents.Excel (Infragistics Excel document library, used with the
// grid exporter): workbook and worksheets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Documents.Excel
{
    public class Workbook
    {
    }

    public class Worksheet
    {
    }
}
