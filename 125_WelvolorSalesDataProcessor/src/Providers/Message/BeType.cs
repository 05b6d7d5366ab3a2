namespace welvolor.salesDataProcessor.providers.Message
{
    /// <summary>
    /// Entity type numbers of imported records, as their tables are numbered: sales plans
    /// (T0603_SALESPLAN) and health care professionals, i.e. persons (T0010_PERSON).
    /// </summary>
    public static class BeType
    {
        public const int BE_NAOSIMPORT_SP = 603;
        public const int BE_IMPORTHCP = 10;
    }
}
