/*
 * Abstract serializable base that adds INotifyPropertyChanged to BaseVO. Subclasses call one of
 * the RaisePropertyChanged overloads from their setters: with one name, with several names, or
 * with a lambda such as () => Name. The lambda form pulls the property name out of the expression
 * tree, so the compiler checks it when a property is renamed.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    [Serializable]
    public abstract class BaseNotificationVO : BaseVO, INotifyPropertyChanged
    {
        /// <summary>
        /// The event's backing field is NonSerialized, so subscribers are not serialized with the
        /// object; after deserialization it is null until something subscribes.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // Copies the delegate to a local first so a handler removed between the null check and
            // the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if ( handler != null )
                handler( this, new PropertyChangedEventArgs( propertyName ) );
        }

        protected void RaisePropertyChanged(params string[] propertyNames)
        {
            // Raises once per name, in order; a null array throws, but null entries inside it are
            // passed on.
            if ( propertyNames == null )
                throw new ArgumentNullException( "propertyNames" );
            foreach ( string name in propertyNames )
                this.RaisePropertyChanged( name );
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            string name = ExtractPropertyName( propertyExpression );
            RaisePropertyChanged( name );
        }

        private static string ExtractPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            // Accepts only a direct instance property access: a method call, a field or a static
            // property each throw ArgumentException.
            if ( propertyExpression == null )
                throw new ArgumentNullException( "propertyExpression" );
            MemberExpression memberExpression = propertyExpression.Body as MemberExpression;
            if ( memberExpression == null )
                throw new ArgumentException( "The expression is not a member access expression.", "propertyExpression" );
            PropertyInfo property = memberExpression.Member as PropertyInfo;
            if ( property == null )
                throw new ArgumentException( "The member access expression does not access a property.", "propertyExpression" );
            MethodInfo getMethod = property.GetGetMethod( true );
            if ( getMethod.IsStatic )
                throw new ArgumentException( "The referenced property is a static property.", "propertyExpression" );
            return memberExpression.Member.Name;
        }
    }
}
