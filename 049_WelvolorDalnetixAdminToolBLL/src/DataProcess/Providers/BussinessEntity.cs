namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers
{
    /// <summary>
    /// Entity type numbers of profile records, as their tables are numbered: profile items
    /// (T0061_DFITEM) and profile values (T0064_DFVALUE).
    /// </summary>
    public static class BussinessEntity
    {
        public const int DynProfile = 61;
        public const int InsDynFldItemValue = 64;
    }
}
