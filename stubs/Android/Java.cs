// Stand-in for the Java interop layer of Xamarin.Android (Java.Lang, Java.Interop, Android.Runtime):
// the types the app names, as plain .NET objects.
using System;

namespace Android.Runtime
{
	public enum JniHandleOwnership
	{
		DoNotTransfer,
		TransferLocalRef,
	}
}

namespace Java.Lang
{
	public class Object
	{
		public object Value { get; protected set; }

		public static Object FromArray<T>(T[] array)
		{
			return new Object { Value = array };
		}
	}

	/// <summary>A class looked up by its full name in the loaded assemblies.</summary>
	public class Class : Object
	{
		public Type Type { get; private set; }

		public static Class ForName(string className)
		{
			foreach (var assembly in System.AppDomain.CurrentDomain.GetAssemblies())
			{
				var type = assembly.GetType(className);
				if (type != null)
				{
					return new Class { Type = type, Value = type };
				}
			}
			throw new TypeLoadException("ClassNotFoundException: " + className);
		}
	}
}

namespace Java.Interop
{
	/// <summary>Exports a method to Java under a name; the phone's backdoor command calls it by that name.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class ExportAttribute : Attribute
	{
		public ExportAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}
}
