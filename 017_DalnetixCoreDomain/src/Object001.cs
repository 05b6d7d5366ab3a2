/*
 * Wraps another domain object by copying its audit and state fields, and keeps a back-reference
 * set through SetReferencedObject.
 */
using System;
using System.Xml.Serialization;

namespace Dalnetix.Core.Domain
{
    [Serializable]
    public class Object001 : BaseObject
    {
        protected BaseObject m_referencedobject;

        public Object001()
        {

        }

        /// <summary>
        /// Id, ValidFrom and ValidTo are not copied, so the copy keeps Guid.Empty and no validity
        /// range.
        /// </summary>
        public Object001(BaseObject obj)
        {
            Adddate = obj.Adddate;
            Adduser = obj.Adduser;
            BeTypeNumber = obj.BeTypeNumber;
            Flag = obj.Flag;
            Changedate = obj.Changedate;
            Changeuser = obj.Changeuser;
            Origin = obj.Origin;
        }

        public virtual void SetReferencedObject(BaseObject refobj)
        {
            m_referencedobject = refobj;
        }
    }
}
