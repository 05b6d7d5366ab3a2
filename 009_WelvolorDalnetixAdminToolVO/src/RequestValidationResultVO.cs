/*
 * Holds the outcome of running one validation script: the script, a nullable live flag, and the
 * result text.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
    [Serializable()]
    public class RequestValidationResultVO: _BaseVO
    {
        //Properties
        public Int32? Id { get; set; }

        /// <summary>
        /// A reference back to the script. Nothing here keeps it in step with that script's
        /// RequestValidationResult.
        /// </summary>
        public RequestValidationScriptVO RequestValidationScript { get; set; }

        public Boolean? Live { get; set; }

        public String Text { get; set; }

        //Construers
        public RequestValidationResultVO()
            : base()
        { }

    }
}
