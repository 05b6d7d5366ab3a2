/*
 * Copies or merges objects by reflection. A static Clone method is found on the target type, or an
 * instance Update method on the target object's runtime type. Each lookup matches the source
 * object's exact runtime type as its single parameter. A null source returns null without any
 * lookup.
 */
using System;
using System.Reflection;

namespace Welvolor.Dalnetix.AdminTool.RPE
{
	public static class RequestObjectConverter
	{
		static Object syncObject = new object();

		public static Object SyncObject
		{
			get { return syncObject; }
		}

		public static Object CloneObject(Type targetType, Object sourceObject)
		{
			if (sourceObject == null)
				return null;

			MethodInfo method = targetType.GetMethod("Clone", new Type[] { sourceObject.GetType() });
			if (method == null)
				throw new Exception(String.Format(
					"Expecting method Clone({0}) on type {1}", sourceObject.GetType().Name, targetType.Name));

			// The instance argument is null because Clone is looked up and called as a static
			// method.
			return method.Invoke(null, new object[] { sourceObject });
		}

		public static Object UpdateObject(Object targetObject, Object sourceObject)
		{
			if (sourceObject == null)
				return null;

			Type t = targetObject.GetType();
			MethodInfo method = t.GetMethod("Update", new Type[] { sourceObject.GetType() });
			if (method == null)
				throw new Exception(String.Format(
					"Expecting method Update({0}) on type {1}", sourceObject.GetType().Name, t.Name));

			// Update's return value is passed back to the caller.
			return method.Invoke(targetObject, new object[] { sourceObject });
		}
	}
}
