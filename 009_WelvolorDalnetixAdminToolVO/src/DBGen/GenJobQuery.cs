namespace Welvolor.Dalnetix.AdminTool.VO.DBGen
{
    /// <summary>
    /// Used to query the status of a submitted job
    /// </summary>
    public class GenJobQuery
    {
        #region Properties (3)

        // issued by the cmd service upon successful registration
        public int Id { get; set; }

        // login
        public string Login { get; set; }

        // password
        public string Password { get; set; }

        #endregion Properties
    }

}
