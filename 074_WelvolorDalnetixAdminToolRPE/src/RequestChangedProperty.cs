/*
 * Records one compared property: its name, the SynchronizationAttribute that marked it, a
 * ModifiedStatus and the original and changed values. The display and comparable helpers turn a
 * raw value into what should be shown or compared by reading a further property from that value
 * through reflection. The attribute names that property. When the attribute names none, the value
 * passes through unchanged.
 */
using System;
using System.Reflection;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.RPE
{
	/// <summary>
	/// Holds the name of the changed property, the ModifiedStatus,
	/// the original and the changed value.
	/// </summary>
	public class RequestChangedProperty
	{
		private string propertyName;
		private SynchronizationAttribute synchronizationAttribute;
		private ModifiedStatus status;
		private object originalValue;
		private object changedValue;

        public string PropertyName
        {
            get { return propertyName; }
        }

        public SynchronizationAttribute SynchronizationAttribute
        {
            get { return synchronizationAttribute; }
            // This is the only settable member; replacing the attribute changes which property the
            // display and comparable helpers read.
            set { synchronizationAttribute = value; }
        }

        public ModifiedStatus Status
        {
            get { return status; }
        }
        
        /// <summary>
        /// The original value of the property.
        /// </summary>
        public object OriginalValue
        {
            get { return originalValue; }
        }

        /// <summary>
        /// The changed value of the property.
        /// </summary>
        public object ChangedValue
        {
            get { return changedValue; }
        }

		/// <summary>
		/// Stores the arguments as given without checks; a null attribute only fails later, when a
		/// helper receives a non-null value.
		/// </summary>
		public RequestChangedProperty(string propertyName, SynchronizationAttribute synchronizationAttribute, ModifiedStatus status, object originalValue, object changedValue)
        {
            this.propertyName = propertyName;
            this.synchronizationAttribute = synchronizationAttribute;
        	this.status = status;
            this.originalValue = originalValue;
            this.changedValue = changedValue;
        }

		public object GetDisplayOriginalObject()
		{
			return GetDisplayObject(OriginalValue);
		}

		public object GetDisplayChangedObject()
		{
			return GetDisplayObject(ChangedValue);
		}

		/// <summary>
		/// Example: with DisplayNameProperty "Name" and a value whose Name is "Berlin", this
		/// returns "Berlin". A null value is returned before the attribute is read. The property is
		/// looked up on the runtime type of o, and a missing one throws InvalidOperationException.
		/// </summary>
		public object GetDisplayObject(object o)
		{
			if (o == null || String.IsNullOrEmpty(synchronizationAttribute.DisplayNameProperty))
				return o;
			PropertyInfo pi = o.GetType().GetProperty(synchronizationAttribute.DisplayNameProperty);
			if (pi == null)
				throw new InvalidOperationException(String.Format("Type '{0}' does not has property '{1}'.", o.GetType().FullName, synchronizationAttribute.DisplayNameProperty));
			return pi.GetValue(o, null);
		}

		public object GetComparableOriginalObject()
		{
			return GetComparableObject(OriginalValue);
		}

		public object GetComparableChangedObject()
		{
			return GetComparableObject(ChangedValue);
		}

		/// <summary>
		/// Same lookup as GetDisplayObject but driven by ComparableProperty, so two distinct
		/// instances can be compared through one of their properties instead of by reference.
		/// </summary>
		public object GetComparableObject(object o)
		{
			if (o == null || String.IsNullOrEmpty(synchronizationAttribute.ComparableProperty))
				return o;
			PropertyInfo pi = o.GetType().GetProperty(synchronizationAttribute.ComparableProperty);
			if (pi == null)
				throw new InvalidOperationException(String.Format("Type '{0}' does not has property '{1}'.", o.GetType().FullName, synchronizationAttribute.ComparableProperty));
			return pi.GetValue(o, null);
		}
    }
}
