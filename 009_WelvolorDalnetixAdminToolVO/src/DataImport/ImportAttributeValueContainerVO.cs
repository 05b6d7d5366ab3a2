namespace Welvolor.Dalnetix.AdminTool.VO.DataImport
{
}
