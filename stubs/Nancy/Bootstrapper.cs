// Stand-in for the Nancy web framework (not served): the bootstrapper that 025 SunapiServerWeb and
// 008 mediaserver.webserver subclass, the application pipelines it fills and the container it
// resolves IUserValidator from.
using System;
using System.Collections.Generic;
using System.Linq;
using Nancy.Bootstrapper;
using Nancy.TinyIoc;

namespace Nancy
{
    /// <summary>
    /// Subclass it and override ApplicationStartup to add application hooks; the host finds the
    /// subclass by scanning the loaded assemblies (nothing names it).
    /// </summary>
    public class DefaultNancyBootstrapper
    {
        protected virtual void ApplicationStartup(TinyIoCContainer container, IPipelines pipelines)
        {
        }

        internal void Initialise(TinyIoCContainer container, IPipelines pipelines)
        {
            ApplicationStartup(container, pipelines);
        }
    }
}

namespace Nancy.Bootstrapper
{
    public interface IPipelines
    {
        BeforePipeline BeforeRequest { get; set; }

        AfterPipeline AfterRequest { get; set; }
    }

    internal sealed class Pipelines : IPipelines
    {
        public BeforePipeline BeforeRequest { get; set; } = new BeforePipeline();

        public AfterPipeline AfterRequest { get; set; } = new AfterPipeline();
    }
}

namespace Nancy.TinyIoc
{
    /// <summary>
    /// Hands out one instance per type: a class is built with its parameterless constructor, an
    /// interface or abstract class by its only concrete implementation in the scanned assemblies.
    /// </summary>
    public sealed class TinyIoCContainer
    {
        private readonly IList<Type> types;
        private readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        internal TinyIoCContainer(IList<Type> types)
        {
            this.types = types;
        }

        public T Resolve<T>() where T : class
        {
            lock (instances)
            {
                object instance;
                if (!instances.TryGetValue(typeof(T), out instance))
                {
                    Type implementation = typeof(T);
                    if (implementation.IsInterface || implementation.IsAbstract)
                    {
                        List<Type> candidates = types.Where(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface).ToList();
                        if (candidates.Count != 1)
                        {
                            throw new InvalidOperationException(string.Format("Unable to resolve {0}: {1} implementations found", typeof(T).FullName, candidates.Count));
                        }
                        implementation = candidates[0];
                    }
                    instance = Activator.CreateInstance(implementation, true);
                    instances[typeof(T)] = instance;
                }
                return (T)instance;
            }
        }
    }
}
