/*
 * Base for the transport DTOs. It supplies a Guid Id and the INotifyPropertyChanged event, and
 * lets subclasses raise that event either by name or by a lambda naming the property.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace dalnetix.Transport.Shared
{
    public class BaseDTO : INotifyPropertyChanged
    {
        #region Private members

        private Guid _id;

        #endregion

        #region Xml Serializable properties

        public Guid Id
        {
            get { return _id; }
            set
            {
                if (_id == value) return;
                _id = value;
                RaisePropertyChanged("Id");
            }
        }

        #endregion

        #region Implementation of INotifyPropertyChanged interface

        /// <summary>
        /// Takes the member name from a lambda such as () =&gt; Name, whose body is a member access
        /// on a constant, the captured instance. Static members and chained access such as () =&gt;
        /// Event.Name are rejected with ArgumentException.
        /// </summary>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            if (!(propertyExpression.Body is MemberExpression memberExpression))
            {
                throw new ArgumentException("'propertyExpression' should be a member expression");
            }

            if (!(memberExpression.Expression is ConstantExpression))
            {
                throw new ArgumentException("'propertyExpression' body should be a constant expression");
            }

            RaisePropertyChanged(memberExpression.Member.Name);
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            // With no subscribers, nothing happens.
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
