using Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService;
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService
{
    /// <summary>
    /// Base for all data objects: Guid identity, equality by Id and change notification.
    /// </summary>
    public abstract class BaseObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Static and shared by every instance. When true, Equals(object) compares only by
        /// reference.
        /// </summary>
        public static bool EqualsByReference = false;

        /// <summary>
        /// Unique id of this object instance.
        /// </summary>
        public Guid Id { get { return _id; } set { _id = value; RaisePropertyChanged("Id"); } }

        /// <summary>
        /// Fires when the property value change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Guid.Empty means no identity has been assigned yet.
        /// </summary>
        private Guid _id = Guid.Empty;

        /// <summary>
        /// Check for this object equality with another object.
        /// </summary>
        /// <param name="other">Other object.</param>
        /// <returns>True of objects are equal.</returns>
        public bool Equals( BaseObject other )
        {
            if (other == null )
                return false;
            if( ReferenceEquals( this, other )
                )
                return true; 

            // Two distinct objects without an Id are never equal, even if both Ids are empty.
            if (other._id == Guid.Empty || _id == Guid.Empty)
                return false;
            return other._id.Equals(_id);
        }

        /// <summary>
        /// Check for this object equality with another object.
        /// </summary>
        /// <param name="obj">Other object.</param>
        /// <returns>True of objects are equal.</returns>
        public override bool Equals(object obj)
        {
            if (!EqualsByReference)
            {
                if (obj == null)
                    return false;
                if (ReferenceEquals(this, obj))
                    return true;
                if (!(obj is BaseObject))
                    return false;
                return Equals((BaseObject)obj);
            }
            return ReferenceEquals(this, obj);
        }

        /// <summary>
        /// Returns hash code of this object.
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes the Id even when EqualsByReference is set, and changes when Id is reassigned,
            // so objects kept in hashed collections must not have their Id changed.
            return _id.GetHashCode();
        }

        /// <summary>
        /// Fires when a property change.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Fires when a property change.
        /// </summary>
        /// <param name="propertyExpression">Property expression.</param>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            var memberExpression = propertyExpression.Body as MemberExpression;
            if (memberExpression == null)
                throw new ArgumentException("'propertyExpression' should be a member expression");
            if (!(memberExpression.Expression is ConstantExpression))
                throw new ArgumentException("'propertyExpression' body should be a constant expression");

            RaisePropertyChanged(memberExpression.Member.Name);
        }
    }
}
