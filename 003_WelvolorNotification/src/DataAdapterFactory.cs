/*
 * Creates the data adapter for an event from its DataAdapterClass name, then hands the new adapter
 * both the payload and the event.
 */
using System;

namespace Welvolor.Notification
{
    public class DataAdapterFactory : IDataAdapterFactory
    {
        public virtual IDataAdapter GetDataAdapter(INotificationEvent ne, Object data)
        {
            var typename = ne.DataAdapterClass ?? throw new ArgumentNullException("DataAdapterClass", "Data adapter not specified");
            var type = Type.GetType(typename) ?? throw new ArgumentOutOfRangeException("typename", typename, "Invalid adapter type");
            // An open generic such as GenericEmailDataAdapter<T> is closed over the payload's
            // runtime type, so a string payload yields GenericEmailDataAdapter<string>.
            if (type.IsGenericTypeDefinition)
            {
                type = type.MakeGenericType(data.GetType());
            }
            var target = Activator.CreateInstance(type) as IDataAdapter;
            if (target == null)
            {
                throw new ArgumentOutOfRangeException("typename", typename, "Specified type is not an adapter");
            }
            target.Data = data;
            target.Event = ne;

            return target;
        }
    }
};
