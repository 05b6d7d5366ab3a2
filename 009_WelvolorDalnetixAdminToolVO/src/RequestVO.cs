/*
 * Extends the inherited request model with its request items and a localizable object key. The
 * items list is created when the object is constructed, so a new request starts with an empty
 * list.
 */
using System;
using PRIVONOR.Core.Serialization;


namespace Welvolor.Dalnetix.AdminTool.VO
{
    [Serializable()]
    public class RequestVO : _RequestVO
    {
        //Fields
        private SerializableList<RequestItemVO> requestItems = new SerializableList<RequestItemVO>();

        //Construers
        public RequestVO()
            : base()
        { }
        public RequestVO(Int32? Id)
            : base(Id)
        { }

        //Properties
        public SerializableList<RequestItemVO> RequestItems
        {
            get
            {
                // Returns the stored list directly; assigning null through the setter makes later
                // reads return null.
                return this.requestItems;
            }
            set
            {
                this.requestItems = value;
            }
        }

        // Custom

        public String ObjectLocalizableKey { get; set; }
    }
}
