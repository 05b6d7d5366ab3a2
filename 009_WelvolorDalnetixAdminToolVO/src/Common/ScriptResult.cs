namespace Welvolor.Dalnetix.AdminTool.VO.Common
{
    /// <summary>
    /// Returned by AdminTool when running script
    /// </summary>
    public struct ScriptResult
    {

        /// <summary>
        /// Whether script was executed without exceptions
        /// </summary>
        public bool IsOk;

        /// <summary>
        /// If script ended by exception, this contains ex.Message
        /// </summary>
        public string ErrorMessage;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="IsOk"></param>
        /// <param name="ErrorMessage"></param>
        public ScriptResult(bool IsOk, string ErrorMessage)
        {
            // The parameters share the field names, so this. is needed to assign the fields rather
            // than the parameters.
            this.IsOk = IsOk;
            this.ErrorMessage = ErrorMessage;
        }

    }
}
