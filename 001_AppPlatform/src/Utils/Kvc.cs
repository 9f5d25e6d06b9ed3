/*
 * Reads a property by name from the instance's runtime type, so properties declared on subclasses
 * are also found.
 */
using System.Reflection;

namespace App.Platform.Utils
{
	public static class Kvc
	{
		public static object GetPropertyValue(this object instance, string propertyName)
		{
			PropertyInfo property = instance.GetType().GetRuntimeProperty(propertyName);
			return property.GetValue(instance);
		}
	}
}
