/*
 * Base for objects identified by a Guid: equality, hashing and the == operator compare only Id, so
 * two instances with the same Id count as equal, and so do two new instances that both have
 * Guid.Empty. It also raises PropertyChanged by name or from a property expression, and checks
 * whether the current time falls within a validity range.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace Dalnetix.Core.Dto
{
    public class ObjectWithIdDto : INotifyPropertyChanged
    {
        private Guid m_id = Guid.Empty;  

        public virtual Guid Id   
        {
            get { return m_id; }       
            set { m_id = value; }      
        }

        public override bool Equals(object obj)
        {
            ObjectWithIdDto t = obj as ObjectWithIdDto;
            if (t == null) return false;

            return this.Id == t.Id;
        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }

        /// <summary>
        /// Hash and Eq throw unless a subclass overrides them.
        /// </summary>
        public virtual int Hash()
        {
            throw new NotImplementedException("Implement this function in descendant!");
        }

        public virtual bool Eq(ObjectWithIdDto obj)
        {
            throw new NotImplementedException("Implement this function in descendant!");
        }

        public static bool operator ==(ObjectWithIdDto a, ObjectWithIdDto b)
        {
            // Covers the case where both are null; if only one is null the result is false before
            // Id is read.
            if (ReferenceEquals(a, b))
                return true;
            if ((object)a == null || (object)b == null)
                return false;

            return a.Id == b.Id; 
       }

        public static bool operator !=(ObjectWithIdDto a, ObjectWithIdDto b)
        {
            return !(a == b);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public virtual void SetAndRaiseIfChanged<T>(ref T field, T value, params String[] propertyNames)
        {
            // Returns early when the value equals the stored one by Equals or both are null; names
            // are raised only after the field changes, and none are raised when no names are
            // passed.
            if ((value == null && field == null) || (value != null && value.Equals(field)))
                return;

            field = value;
            if (PropertyChanged == null) return;
            foreach (String p in propertyNames)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(p));
            }
        }

        public void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null)
            {
                throw new ArgumentNullException("propertyExpression");
            }

            // Accepts only a body like () => SomeProperty; a method call or a field access is
            // rejected.
            var memberExpression = propertyExpression.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new ArgumentException("propertyExpression");
            }

            var propertyInfo = memberExpression.Member as PropertyInfo;
            if (propertyInfo == null)
            {
                throw new ArgumentException("propertyExpression");
            }

            var getMethod = propertyInfo.GetGetMethod(true);
            // Static properties are rejected, because the event belongs to this instance.
            if (getMethod.IsStatic)
            {
                throw new ArgumentException("propertyExpression");
            }

            this.RaisePropertyChanged(memberExpression.Member.Name);
        }

        /// <summary>
        /// From is inclusive and To exclusive, in local time, and a missing bound is open. E.g. at
        /// 10:00, from 10:00 with to 10:00 gives false, while to 10:01 gives true.
        /// </summary>
        public static bool IsValid(DateTime? from, DateTime? to)
        {
            DateTime now = DateTime.Now;
            return (!from.HasValue || from.Value <= now) && (!to.HasValue || to.Value > now);
        }
    }
}
