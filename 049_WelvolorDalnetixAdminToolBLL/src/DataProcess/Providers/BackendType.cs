namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers
{
    /// <summary>
    /// Entity type number of a staged record that carries no single backend entity.
    /// </summary>
    public static class BackendType
    {
        public const int NONE = 0;
    }
}
