/*
 * Hooks into Nancy startup to log each request and response with the user name (empty when no user
 * is set) and the URL, then enables digest authentication. Digest authentication uses the
 * IUserValidator resolved from the container and Config.ModelName.
 */
using Nancy;
using Nancy.Bootstrapper;
using Library.Logger;
using System.Dynamic;
using Nancy.Authentication.Digest;
using System.Security.Cryptography.X509Certificates;
using SunapiServerWeb.datastructure;
using Nancy.Conventions;
using Services.DataService;

namespace SunapiServerWeb
{
    public class SunapiServerBootstrapper : DefaultNancyBootstrapper
    {
        private static readonly Logger log = LogConfig.GET(typeof(SunapiServerBootstrapper));

        protected override void ApplicationStartup(Nancy.TinyIoc.TinyIoCContainer container, Nancy.Bootstrapper.IPipelines pipelines)
        {
            base.ApplicationStartup(container, pipelines);

            // Both logging hooks go to the start of their pipelines. Returning null from the
            // before-request hook lets the request continue to its route.
            pipelines.BeforeRequest.AddItemToStartOfPipeline(ctx =>
            {
                log.Infof("[{0}] Request : {1}", (ctx.CurrentUser != null) ? ctx.CurrentUser.UserName : "", ctx.Request.Url.ToString());
                return null;
            });
            pipelines.AfterRequest.AddItemToStartOfPipeline(ctx =>
            {

                log.Infof("[{0}] Response : {1}, ResCode : {2}", (ctx.CurrentUser != null) ? ctx.CurrentUser.UserName : "", ctx.Request.Url.ToString(), ctx.Response.StatusCode);
            });
            pipelines.EnableDigestAuthentication(new DigestAuthenticationConfiguration(container.Resolve<IUserValidator>(), Config.ModelName));
        }
    }
}
