namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers
{
    /// <summary>
    /// Entity type numbers for staged export records (as the tables are numbered: T0010_PERSON is
    /// 10); Undefined marks a record that spans several entity types.
    /// </summary>
    public static class BEType
    {
        public const int Undefined = 0;
        public const int Person = 10;
    }
}
