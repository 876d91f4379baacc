// Stand-in for the Nancy web framework (not served): modules and their GET routes, the before/after
// pipelines, and the Nancy.Security members that 025 SunapiServerWeb and 008 mediaserver.webserver use.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Nancy
{
    public interface INancyModule
    {
        BeforePipeline Before { get; set; }

        AfterPipeline After { get; set; }

        NancyContext Context { get; set; }
    }

    /// <summary>
    /// Base of every module. The constructor of a subclass adds its routes with Get[path] = ...; the
    /// host builds each module once at start to learn the routes and again for each request it serves.
    /// </summary>
    public abstract class NancyModule : INancyModule
    {
        internal readonly List<Route> Routes = new List<Route>();

        protected NancyModule()
        {
            Before = new BeforePipeline();
            After = new AfterPipeline();
            Get = new RouteBuilder("GET", this);
            Response = new ResponseFormatter();
        }

        public RouteBuilder Get { get; private set; }

        public BeforePipeline Before { get; set; }

        public AfterPipeline After { get; set; }

        public NancyContext Context { get; set; }

        public Request Request { get { return Context == null ? null : Context.Request; } }

        public IResponseFormatter Response { get; private set; }
    }

    /// <summary>Adds routes of one HTTP method: [path] takes a synchronous handler, [path, runAsync] an asynchronous one.</summary>
    public class RouteBuilder
    {
        private readonly string method;
        private readonly NancyModule module;

        internal RouteBuilder(string method, NancyModule module)
        {
            this.method = method;
            this.module = module;
        }

        public Func<dynamic, dynamic> this[string path]
        {
            set { module.Routes.Add(new Route(method, path, (p, token) => Task.FromResult<object>(value(p)))); }
        }

        public Func<dynamic, CancellationToken, Task<dynamic>> this[string path, bool runAsync]
        {
            set { module.Routes.Add(new Route(method, path, (p, token) => value(p, token))); }
        }
    }

    /// <summary>One route of a module: method, path pattern (literal segments and {name} captures) and handler.</summary>
    internal sealed class Route
    {
        internal readonly string Method;
        internal readonly string Path;
        internal readonly string[] Segments;
        private readonly Func<DynamicDictionary, CancellationToken, Task<object>> handler;

        internal Route(string method, string path, Func<DynamicDictionary, CancellationToken, Task<object>> handler)
        {
            Method = method;
            Path = path;
            Segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            this.handler = handler;
        }

        internal Task<object> Invoke(DynamicDictionary parameters, CancellationToken token)
        {
            return handler(parameters, token);
        }

        /// <summary>
        /// The number of literal segments when the request path's segments fit this pattern (captures
        /// go into parameters), else -1. Literals compare case-insensitively.
        /// </summary>
        internal int Match(string[] pathSegments, DynamicDictionary parameters)
        {
            if (pathSegments.Length != Segments.Length)
            {
                return -1;
            }
            int literals = 0;
            for (int i = 0; i < Segments.Length; i++)
            {
                string segment = Segments[i];
                if (segment.Length > 2 && segment[0] == '{' && segment[segment.Length - 1] == '}')
                {
                    parameters.Add(segment.Substring(1, segment.Length - 2), pathSegments[i]);
                }
                else if (string.Equals(segment, pathSegments[i], StringComparison.OrdinalIgnoreCase))
                {
                    literals++;
                }
                else
                {
                    return -1;
                }
            }
            return literals;
        }
    }

    /// <summary>Hooks run before a route, in order, until one returns a response; that response is the answer.</summary>
    public class BeforePipeline
    {
        private readonly List<Func<NancyContext, Response>> items = new List<Func<NancyContext, Response>>();

        public void AddItemToStartOfPipeline(Func<NancyContext, Response> item)
        {
            items.Insert(0, item);
        }

        public void AddItemToEndOfPipeline(Func<NancyContext, Response> item)
        {
            items.Add(item);
        }

        internal Response Invoke(NancyContext context)
        {
            foreach (Func<NancyContext, Response> item in items)
            {
                Response response = item(context);
                if (response != null)
                {
                    return response;
                }
            }
            return null;
        }
    }

    /// <summary>Hooks run, in order, after the answer is known; they may change context.Response.</summary>
    public class AfterPipeline
    {
        private readonly List<Action<NancyContext>> items = new List<Action<NancyContext>>();

        public void AddItemToStartOfPipeline(Action<NancyContext> item)
        {
            items.Insert(0, item);
        }

        public void AddItemToEndOfPipeline(Action<NancyContext> item)
        {
            items.Add(item);
        }

        internal void Invoke(NancyContext context)
        {
            foreach (Action<NancyContext> item in items)
            {
                item(context);
            }
        }
    }
}

namespace Nancy.Security
{
    public interface IUserIdentity
    {
        string UserName { get; }

        IEnumerable<string> Claims { get; }
    }

    public static class ModuleSecurity
    {
        /// <summary>
        /// Inside a running route: throws when the current user is not authenticated. Outside one:
        /// adds a before hook to the module that answers 401 for such a user.
        /// </summary>
        public static void RequiresAuthentication(this INancyModule module)
        {
            if (module.Context != null)
            {
                if (!module.Context.CurrentUser.IsAuthenticated())
                {
                    throw new UnauthorizedAccessException("Authentication required");
                }
                return;
            }
            module.Before.AddItemToEndOfPipeline(context =>
                context.CurrentUser.IsAuthenticated() ? null : (Response)HttpStatusCode.Unauthorized);
        }

        /// <summary>True for a user with a user name.</summary>
        public static bool IsAuthenticated(this IUserIdentity user)
        {
            return user != null && !string.IsNullOrWhiteSpace(user.UserName);
        }
    }
}
