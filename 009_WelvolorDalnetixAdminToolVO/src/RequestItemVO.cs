/*
 * Extends the inherited request-item model with its list of validation scripts. The list is
 * created when the object is constructed, so a new item starts with an empty list.
 */
using System;
using PRIVONOR.Core.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO
{
    [Serializable()]
    public class RequestItemVO : _RequestItemVO
    {
        //Fields
        private SerializableList<RequestValidationScriptVO> requestValidationScripts = new SerializableList<RequestValidationScriptVO>();

        //Construers
        public RequestItemVO()
            : base()
        { }
        public RequestItemVO(Int32? Id)
            : base(Id)
        { }

        //Properties
        public SerializableList<RequestValidationScriptVO> RequestValidationScripts
        {
            get
            {
                // Returns the field as is; once null is assigned through the setter, reads return
                // null until a list is set again.
                return this.requestValidationScripts;
            }
            set
            {
                this.requestValidationScripts = value;
            }
        }
    }
}
