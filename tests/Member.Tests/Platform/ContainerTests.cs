/*
 * Tests the SimpleAdvancedInjector Container and its resolver: registration order, the
 * SpecificWins rule, singleton versus factory lifetimes, error cases and autoregistration. IShape,
 * Shape and Square form a small hierarchy, so an interface can be registered against classes at
 * two levels of derivation.
 */
using System;
using System.Linq;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Xunit;

namespace Member.Tests.Platform
{
	public class ContainerTests
	{
		public interface IShape { }
		public class Shape : IShape { }
		public class Square : Shape { }

		[Fact]
		public void NewestRegistrationWinsAndResolveAllListsNewestFirst()
		{
			var container = new Container();
			var first = new Shape();
			var second = new Shape();
			container.Register<IShape>(first);
			container.Register<IShape>(second);

			var resolver = container.GetResolver();
			Assert.Same(second, resolver.Resolve<IShape>());
			// ResolveAll yields newest first, so its first element is what Resolve returns.
			Assert.Equal(new object[] { second, first }, resolver.ResolveAll<IShape>().ToArray());
		}

		[Fact]
		public void SpecificWinsPutsTheDerivedImplementationFirstWhateverTheOrder()
		{
			var container = new Container();
			// Square is registered before Shape, yet with SpecificWins the more derived Square is
			// resolved.
			container.RegisterEx(new Container.RegistrationSettings { Type = typeof(IShape), ImplementationType = typeof(Square), SpecificWins = true, ResolveFunc = (r, s) => new Square() });
			container.RegisterEx(new Container.RegistrationSettings { Type = typeof(IShape), ImplementationType = typeof(Shape), SpecificWins = true, ResolveFunc = (r, s) => new Shape() });

			Assert.IsType<Square>(container.GetResolver().Resolve<IShape>());

			// Among registrations of the same type, the newest still wins.
			var newest = new Shape();
			container.RegisterEx(new Container.RegistrationSettings { Type = typeof(Shape), ImplementationType = typeof(Shape), SpecificWins = true, ResolveFunc = (r, s) => new Shape() });
			container.RegisterEx(new Container.RegistrationSettings { Type = typeof(Shape), ImplementationType = typeof(Shape), SpecificWins = true, ResolveFunc = (r, s) => newest });
			Assert.Same(newest, container.GetResolver().Resolve<Shape>());
		}

		[Fact]
		public void SingletonsAreCachedAndFactoriesAreNot()
		{
			var container = new Container();
			container.RegisterSingle<IShape, Shape>();
			var resolver = container.GetResolver();
			Assert.Same(resolver.Resolve<IShape>(), resolver.Resolve<IShape>());

			container.Register<Shape>(r => new Shape());
			// The factory lambda builds a new Shape on each call, so two resolves return different
			// objects.
			Assert.NotSame(resolver.Resolve<Shape>(), resolver.Resolve<Shape>());
		}

		[Fact]
		public void WrongImplementationAndMissingRegistrationThrow()
		{
			var container = new Container();
			// string does not implement IShape, so the registration is refused at once.
			Assert.Throws<Container.InvalidImplementationTypeException>(() => container.Register(typeof(IShape), typeof(string)));
			// ResolveAll is lazy: it doesn't throw here, and the missing registration only throws
			// once ToList enumerates it.
			var all = container.GetResolver().ResolveAll(typeof(IShape));
			Assert.Throws<Container.NoImplementationException>(() => all.ToList());
		}

		[Fact]
		public void AutoregistrationPicksUpProvidedTypes()
		{
			var container = new Container();
			// Scanning the assembly of Clock registers Clock, and two resolves return one shared
			// instance.
			container.AutoregisterImplementations(new[] { typeof(App.Platform.Clock).Assembly });
			var resolver = container.GetResolver();
			Assert.Same(resolver.Resolve<App.Platform.Clock>(), resolver.Resolve<App.Platform.Clock>());
		}
	}
}
