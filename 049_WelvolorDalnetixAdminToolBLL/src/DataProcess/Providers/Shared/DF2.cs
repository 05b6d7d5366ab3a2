using System;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Shared
{
    /// <summary>
    /// Adds the source file name to the name/value pair inherited from DF.
    /// </summary>
    public class DF2:Fendenix.DF
    {
        /// <summary>
        /// Name of the source file
        /// </summary>
        public String FileName { get; set; }

        public DF2():base()
        { }

        public DF2(String name, String value) : base(name, value)
        { }
    }
}
