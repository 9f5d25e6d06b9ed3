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

		static IResolver Current => current ?? throw new InvalidOperationException("Resolver has not been set");

		public static void SetResolver(IResolver resolver)
		{
			current = resolver;
		}

		public static T Resolve<T>() where T : class
		{
			return Current.Resolve<T>();
		}

		public static object Resolve(Type type)
		{
			return Current.Resolve(type);
		}

		public static IEnumerable<T> ResolveAll<T>() where T : class
		{
			return Current.ResolveAll<T>();
		}
	}
}
