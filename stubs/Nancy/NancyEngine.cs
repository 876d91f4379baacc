// Stand-in for the Nancy web framework (not served): the request engine behind the hosts. It finds
// the bootstrapper and the modules, keeps the route table and runs one request through the
// pipelines and the matching route.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Nancy.Bootstrapper;
using Nancy.TinyIoc;

namespace Nancy
{
    internal sealed class NancyEngine
    {
        private readonly Pipelines pipelines = new Pipelines();
        private readonly List<KeyValuePair<Type, Route>> routes = new List<KeyValuePair<Type, Route>>();

        /// <summary>
        /// Scans the loaded assemblies that use Nancy. The bootstrapper subclass in preferredAssembly
        /// (the one that made the host) wins over others; without any the default is used. Every
        /// module is built once here to collect its routes.
        /// </summary>
        internal NancyEngine(Assembly preferredAssembly)
        {
            List<Type> types = ScanTypes();
            List<Type> bootstrappers = types.Where(t => t.IsSubclassOf(typeof(DefaultNancyBootstrapper)) && !t.IsAbstract).ToList();
            Type bootstrapperType = bootstrappers.FirstOrDefault(t => t.Assembly == preferredAssembly)
                ?? bootstrappers.FirstOrDefault()
                ?? typeof(DefaultNancyBootstrapper);
            var bootstrapper = (DefaultNancyBootstrapper)Activator.CreateInstance(bootstrapperType, true);
            bootstrapper.Initialise(new TinyIoCContainer(types), pipelines);

            foreach (Type type in types.Where(t => t.IsSubclassOf(typeof(NancyModule)) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null))
            {
                var module = (NancyModule)Activator.CreateInstance(type);
                foreach (Route route in module.Routes)
                {
                    routes.Add(new KeyValuePair<Type, Route>(type, route));
                }
            }
        }

        private static List<Type> ScanTypes()
        {
            Assembly nancy = typeof(NancyEngine).Assembly;
            var types = new List<Type>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic || (assembly != nancy && !assembly.GetReferencedAssemblies().Any(a => a.Name == nancy.GetName().Name)))
                {
                    continue;
                }
                try
                {
                    types.AddRange(assembly.GetTypes());
                }
                catch (ReflectionTypeLoadException e)
                {
                    types.AddRange(e.Types.Where(t => t != null));
                }
            }
            return types;
        }

        /// <summary>
        /// Before pipeline; when it gives no answer, the route (404 when none matches); any exception
        /// gives 500. The after pipeline runs in every case.
        /// </summary>
        internal async Task<NancyContext> HandleRequest(Request request, CancellationToken token)
        {
            var context = new NancyContext { Request = request };
            try
            {
                context.Response = pipelines.BeforeRequest.Invoke(context) ?? await InvokeRoute(context, token);
            }
            catch (Exception ex)
            {
                Trace.TraceError("Nancy: {0} {1} failed: {2}", request.Method, request.Url, ex);
                context.Response = HttpStatusCode.InternalServerError;
            }

            try
            {
                pipelines.AfterRequest.Invoke(context);
            }
            catch (Exception ex)
            {
                Trace.TraceError("Nancy: after-request hook failed: {0}", ex);
                context.Response = HttpStatusCode.InternalServerError;
            }
            return context;
        }

        /// <summary>The route of the request's method whose pattern fits the path with the most literal segments.</summary>
        private async Task<Response> InvokeRoute(NancyContext context, CancellationToken token)
        {
            string[] segments = context.Request.Url.Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(Uri.UnescapeDataString).ToArray();
            KeyValuePair<Type, Route> best = default(KeyValuePair<Type, Route>);
            DynamicDictionary bestParameters = null;
            int bestLiterals = -1;
            foreach (KeyValuePair<Type, Route> entry in routes)
            {
                if (!string.Equals(entry.Value.Method, context.Request.Method, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                var parameters = new DynamicDictionary();
                int literals = entry.Value.Match(segments, parameters);
                if (literals > bestLiterals)
                {
                    best = entry;
                    bestParameters = parameters;
                    bestLiterals = literals;
                }
            }
            if (bestParameters == null)
            {
                return HttpStatusCode.NotFound;
            }

            // A fresh module per request; its route of the same method and pattern is the one to run.
            var module = (NancyModule)Activator.CreateInstance(best.Key);
            module.Context = context;
            Route route = module.Routes.First(r => r.Method == best.Value.Method && r.Path == best.Value.Path);
            context.Response = module.Before.Invoke(context) ?? ToResponse(await route.Invoke(bestParameters, token));
            module.After.Invoke(context);
            return context.Response;
        }

        /// <summary>A route may return a Response, an HttpStatusCode or a status number.</summary>
        private static Response ToResponse(object result)
        {
            if (result is Response)
            {
                return (Response)result;
            }
            if (result is HttpStatusCode)
            {
                return (HttpStatusCode)result;
            }
            if (result is int)
            {
                return (HttpStatusCode)(int)result;
            }
            throw new InvalidCastException("A route returned " + (result == null ? "null" : result.GetType().FullName) + ", not a response");
        }
    }
}
