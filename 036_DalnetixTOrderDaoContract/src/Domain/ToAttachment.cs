/*
 * Attachment subtype bound to one ToInstance, setting BeTypeNumber 177 when constructed.
 */
using System;
using Dalnetix.Common.Domain;

namespace Dalnetix.TOrder.Dao.Contract.Domain
{
    [Serializable]
    public class ToAttachment : Attachment
    {
        #region CTor.

        public ToAttachment()
        {
            this.BeTypeNumber = 177;
        }

        #endregion CTor.

        #region Properties

        public virtual ToInstance ToInstance { get; set; }

        #endregion Properties
    }
}
