using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using XLabs.Ioc;

namespace App.Platform.Ioc.SimpleAdvancedInjector
{
    /// <summary>
    /// Awesome DI container, supports non-lazy singletons and everything.
    /// 
    /// You might (definitely should) be wondering how this is possibly even remotely thread-safe.
    /// 
    /// Try your best to *Not* do runtime registration after you really start hitting the code, theoretically it should
    /// be fine because bleh internal fields don't update half as often as you think, but synchronization might apparently
    /// be non-trivial enough that it could matter a bit.
    /// 
    /// Also note that singletons are lazy but non-explicit, so basically the singletons tend to initialize un-intuitively.
    /// A fix might involve a resolver with a simple lock(this), but anyway.
    /// </summary>
    public class Container : IDependencyContainer
    {
        /// <summary>
        /// Holds all the registrations, with nice little LinkedLists so new registrations can be added to the head.
        /// </summary>
        Dictionary<Type, LinkedList<RegistrationSettings>> register =
            new Dictionary<Type, LinkedList<RegistrationSettings>>();

        /// <summary>
        /// And now we need to code to actually resolve. Wonderful.
        /// </summary>
        Resolver resolver;

        /// <summary>
        /// For those lazy people who prefer not to write their own registrations.
        /// Passed a funny little array of assemblies.
        /// </summary>
        /// <param name="assemblies">Assemblies.</param>
        public void AutoregisterImplementations(IEnumerable<Assembly> assemblies)
        {
            // Only exported (public) types are scanned, and only the first ProvidesAttribute on
            // each type counts; a type without one is skipped.
            foreach (var assembly in assemblies) {
                foreach (var type in assembly.ExportedTypes) {
                    var attribute = type.GetTypeInfo().GetCustomAttributes(typeof(ProvidesAttribute), false).Cast<ProvidesAttribute>().FirstOrDefault();
                    if (attribute != null) {
                        // The attribute defaults make these lazy, non-singleton unless set, with
                        // SpecificWins on, so each auto-registration re-sorts the list for its
                        // type.
                        RegisterEx(new RegistrationSettings()
                        {
                            Type = attribute.Type,
                            ImplementationType = type,
                            Singleton = attribute.Singleton,
                            Lazy = attribute.Lazy,
                            Instance = null,
                            SpecificWins = attribute.SpecificWins,
                            ResolveFunc = (resolver, settings) => Activator.CreateInstance(type)
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Each registration is a bit of a struct containing simple settings, and also a
        /// func that the container will use to actually resolve the registration. This means you can
        /// theoretically go absolutely nuts when writing your registrations.
        /// </summary>
        public class RegistrationSettings
        {
            /// <summary>
            /// Can be an interface type or a type for which a child implementation is registered,
            /// sometimes they're the same thing.
            /// </summary>
            /// <value>The type.</value>
            public Type Type { get; set; }

            /// <summary>
            /// ImplementationType will always be resolvable to a class type,
            /// though it can be Type too.
            /// </summary>
            /// <value>The type of the implementation.</value>
            public Type ImplementationType { get; set; }

            /// <summary>
            /// Whether the resolved instance is cached and reused.
            /// </summary>
            /// <value><c>true</c> if singleton; otherwise, <c>false</c>.</value>
            public bool Singleton { get; set; }

            /// <summary>
            /// Whether a singleton waits for its first resolution before being created.
            /// </summary>
            /// <value><c>true</c> if lazy; otherwise, <c>false</c>.</value>
            public bool Lazy { get; set; }

            /// <summary>
            /// When set on a new registration, the whole list for that type is re-sorted so more
            /// derived implementations come before their base types.
            /// </summary>
            public bool SpecificWins { get; set; }

            /// <summary>
            /// The function that will resolve this registration.
            /// 
            /// ((IResolver resolver, RegistrationSettings settings) => ...);
            /// </summary>
            /// <value>The resolve func.</value>
            public Func<IResolver, RegistrationSettings, object> ResolveFunc { get; set; }

            /// <summary>
            /// In the case of a singleton, explained above.
            /// </summary>
            /// <value>The instance.</value>
            public object Instance { get; set; }
        }       

        /// <summary>
        /// Thrown by RegisterEx when ImplementationType cannot be assigned to Type; nothing is
        /// added to the register in that case.
        /// </summary>
        public class InvalidImplementationTypeException : Exception
        {
            public InvalidImplementationTypeException(Type type, Type implementationType)
            {
                Type = type;
                ImplementationType = implementationType;
            }

            public Type Type { get; set; }

            public Type ImplementationType { get; set; }
        }

        /// <summary>
        /// Exeption when you try to resolve no classes.
        /// Possibly a bad programmer error, so it's not a big to-do,
        /// but I figured we might be able to fail gracefully in some
        /// situations where you don't care.
        /// </summary>
        public class NoImplementationException : Exception
        {
            public NoImplementationException(Type type)
            {
                Type = type;
            }

            public Type Type { get; set; }
        }

        /// <summary>
        /// Resolver is pretty much just the gizmo that resolves.
        /// </summary>
        class Resolver : IResolver
        {
            protected Container container;

            public Resolver(Container container)
            {
                this.container = container;
            }

            public virtual T Resolve<T>() where T : class
            {
                return (T)Resolve(typeof(T));
            }

            public virtual object Resolve(Type type)
            {               
                // Returns the first registration in the list, which is the most recently added one
                // unless a SpecificWins sort reordered it.
                return ResolveAll(type).FirstOrDefault();
            }

            public virtual IEnumerable<T> ResolveAll<T>() where T : class
            {
                return ResolveAll(typeof(T)).Cast<T>();
            }

            /// <summary>
            /// Because this is an iterator, the NoImplementationException is only thrown when
            /// enumeration starts, not when ResolveAll is called.
            /// </summary>
            public virtual IEnumerable<object> ResolveAll(Type type)
            {
                if (!IsRegistered(type))
                {
                    throw new NoImplementationException(type);
                }

                // The list is read while enumerating, so registering the same type from inside a
                // ResolveFunc would change it mid-iteration and throw.
                var settings = container.register[type];
                foreach (var setting in settings)
                {
                    yield return setting.ResolveFunc(this, setting);
                }
            }

            public virtual bool IsRegistered(Type type)
            {
                return container.register.ContainsKey(type);
            }

            public virtual bool IsRegistered<T>() where T : class
            {
                return IsRegistered(typeof(T));
            }
        }

        public Container()
        {
            resolver = new Resolver(this);
        }

        public virtual IResolver GetResolver()
        {
            return resolver;
        }

        /// <summary>
        /// The given instance is returned as is; the singleton wrapper added in RegisterEx just
        /// caches the same reference.
        /// </summary>
        public virtual IDependencyContainer Register<T>(T instance) where T : class
        {
            RegisterEx(new RegistrationSettings()
            {
                Type = typeof(T),
                ImplementationType = instance.GetType(),
                Singleton = true,
                Lazy = false,
                Instance = instance,
                SpecificWins = false,
                ResolveFunc = (resolver, settings) => instance,
            });
            return this;
        }

        public virtual IDependencyContainer Register<T, TImpl>()
            where T : class
            where TImpl : class, T
        {
            return Register(typeof(T), typeof(TImpl));
        }

        public virtual IDependencyContainer RegisterSingle<T, TImpl>() 
            where T : class
            where TImpl : class, T
        {
            RegisterEx(new RegistrationSettings()
            {
                Type = typeof(T),
                ImplementationType = typeof(TImpl),
                Singleton = true,
                Lazy = false,
                Instance = null,
                SpecificWins = false,
                ResolveFunc = (resolver, settings) => Activator.CreateInstance<TImpl>(),
            });
            return this;
        }

        /// <summary>
        /// The type parameter is not checked against T here; RegisterEx does that check and throws
        /// on a mismatch.
        /// </summary>
        public virtual IDependencyContainer Register<T>(Type type) where T : class
        {
            RegisterEx(new RegistrationSettings()
            {
                Type = typeof(T),
                ImplementationType = type,
                Singleton = false,
                Lazy = true,
                Instance = null,
                SpecificWins = false,
                ResolveFunc = (resolver, settings) => Activator.CreateInstance(type),
            });
            return this;
        }

        public virtual IDependencyContainer Register(Type type, Type impl)
        {
            RegisterEx(new RegistrationSettings()
            {
                Type = type,
                ImplementationType = impl,
                Singleton = false,
                Lazy = true,
                Instance = null,
                SpecificWins = false,
                ResolveFunc = (resolver, settings) => Activator.CreateInstance(impl),
            });
            return this;
        }

        /// <summary>
        /// ImplementationType is T itself, so the assignability check always passes, and every
        /// resolve calls func again.
        /// </summary>
        public virtual IDependencyContainer Register<T>(Func<IResolver, T> func) where T : class
        {
            RegisterEx(new RegistrationSettings()
            {
                Type = typeof(T),
                ImplementationType = typeof(T),
                Singleton = false,
                Lazy = true,
                Instance = null,
                SpecificWins = false,
                ResolveFunc = (resolver, settings) => func(resolver),
            });
            return this;
        }
              
        public void RegisterEx(RegistrationSettings registrationSettings)
        {
            // Rejects a registration whose implementation cannot stand in for the requested type,
            // e.g. registering string against IDisposable.
            if (!registrationSettings.Type.GetTypeInfo().IsAssignableFrom(registrationSettings.ImplementationType.GetTypeInfo()))
            {
                throw new InvalidImplementationTypeException(registrationSettings.Type, registrationSettings.ImplementationType);
            }

            LinkedList<RegistrationSettings> settings = null;
            if (!register.TryGetValue(registrationSettings.Type, out settings))
            {
                settings = new LinkedList<RegistrationSettings>();
                register[registrationSettings.Type] = settings;
            }             
            // AddFirst means the latest registration wins Resolve, which is what lets later
            // registrations override earlier ones, such as replacing IServiceClient at runtime.
            settings.AddFirst(registrationSettings);
            if (registrationSettings.SpecificWins)
            {
                var list = settings.ToList();
                // Each registration is ranked by how many registered types derive from it, so a base
                // type goes after its subtypes; the sort is stable, so equal ranks keep the newest
                // first.
                list = list.OrderBy(first => list.Count(second => second.ImplementationType != first.ImplementationType && first.ImplementationType.GetTypeInfo().IsAssignableFrom(second.ImplementationType.GetTypeInfo()))).ToList();
                // The list is rebuilt as a new LinkedList, so any enumeration already holding the
                // old list keeps seeing the old order.
                settings = new LinkedList<RegistrationSettings>(list);
                register[registrationSettings.Type] = settings;
            }

            if (registrationSettings.Singleton)
            {
                // cache it
                var originalResolutionFunction = registrationSettings.ResolveFunc;
                // Wraps the factory so the first result is stored on the settings object and
                // reused; a factory returning null is called again on every resolve.
                registrationSettings.ResolveFunc = (r, s) =>
                {
                    s.Instance = s.Instance ?? originalResolutionFunction(r, s);
                    return s.Instance; 
                };
            }

            // This runs after the caching wrapper is installed, so the eager instance is created
            // once here and then returned by later resolves.
            if (registrationSettings.Singleton && !registrationSettings.Lazy)
            {
                // single and not lazy means immediately resolve it.
                registrationSettings.Instance = registrationSettings.ResolveFunc(GetResolver(), registrationSettings);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ProvidesAttribute : Attribute
    {
        public ProvidesAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; protected set; }

        public bool Lazy { get; set; } = true;

        public bool Singleton { get; set; }

        public bool SpecificWins { get; set; } = true;
    }
}
