/*
 * Extends the inherited validation-script model with a link to its result.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
    [Serializable()]
    public class RequestValidationScriptVO : _RequestValidationScriptVO
    {
        //Fields
        private RequestValidationResultVO requestValidationResult;

        //Construers
        public RequestValidationScriptVO()
            : base()
        { }
        public RequestValidationScriptVO(Int32? Id)
            : base(Id)
        { }

        //Properties
        public RequestValidationResultVO RequestValidationResult
        {
            get
            {
                // Plain field access. Setting this does not set the result's
                // RequestValidationScript, so both sides must be assigned to link them in both
                // directions.
                return this.requestValidationResult;
            }
            set
            {
                this.requestValidationResult = value;
            }
        }    }
}
