/*
 * Holds an Object001 reference whose setter also points that object back at this entity.
 */
namespace Dalnetix.Core.Domain
{
    public class BusinessEntity : BaseObject
    {
        protected Object001 m_BEReference;

        public BusinessEntity() : base()
        {

        }

        public virtual Object001 BEReference
        {
            get { return m_BEReference; }
            set 
            {
                // A null value skips the back-link and just clears the reference.
                if (value != null)
                    value.SetReferencedObject(this);

                m_BEReference = value; 
            }
        }
    }
}
