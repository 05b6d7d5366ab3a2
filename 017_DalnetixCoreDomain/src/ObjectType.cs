/*
 * Describes an object type identified by an integer Id; equality and hashing use only that Id, so
 * Key, Name and Syncfromclientorder never affect comparisons.
 */
using System;
using System.Xml.Serialization;

namespace Dalnetix.Core.Domain
{
    [Serializable]
    public class ObjectType
    {
        public ObjectType() { }

        public ObjectType(int id)
        {
            Id = id;
        }

        public virtual int Id { get; set; }
        public virtual String Key { get; set; }
        public virtual String Name { get; set; }
        public virtual Int32? Syncfromclientorder { get; set; }

        public override bool Equals(object obj)
        {
            // A null or non-ObjectType argument makes the cast yield null, so the result is false.
            ObjectType item = obj as ObjectType;

            if (item != null && this.Id == item.Id)
                return true;

            return false;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
