// Stand-in for XLabs.Ioc (XLabs is not served): the service-locator surface the app calls.
// Resolver holds the resolver that the app's start sets and hands every call on to it.
using System;
using System.Collections.Generic;

namespace XLabs.Ioc
{
	public interface IResolver
	{
		T Resolve<T>() where T : class;
		object Resolve(Type type);
		IEnumerable<T> ResolveAll<T>() where T : class;
		IEnumerable<object> ResolveAll(Type type);
		bool IsRegistered(Type type);
		bool IsRegistered<T>() where T : class;
	}

	public interface IDependencyContainer
	{
		IResolver GetResolver();
		IDependencyContainer Register<T>(T instance) where T : class;
		IDependencyContainer Register<T, TImpl>() where T : class where TImpl : class, T;
		IDependencyContainer RegisterSingle<T, TImpl>() where T : class where TImpl : class, T;
		IDependencyContainer Register<T>(Type type) where T : class;
		IDependencyContainer Register(Type type, Type impl);
		IDependencyContainer Register<T>(Func<IResolver, T> func) where T : class;
	}

	public static class Resolver
	{
		static IResolver current;

		public static bool IsSet => current != null;

		public static void SetResolver(IResolver resolver)
		{
			current = resolver;
		}

		public static void ResetResolver()
		{
			current = null;
		}

		public static T Resolve<T>() where T : class
		{
			if (current == null)
			{
				throw new InvalidOperationException("Resolver has not been set");
			}
			return current.Resolve<T>();
		}

		public static IEnumerable<T> ResolveAll<T>() where T : class
		{
			if (current == null)
			{
				throw new InvalidOperationException("Resolver has not been set");
			}
			return current.ResolveAll<T>();
		}
	}
}
