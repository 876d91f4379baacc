/*
 * Configures Nancy at startup so requests in the application pipeline go through Digest
 * authentication, using the IUserValidator resolved from the container and the realm "SSM Server".
 */
using Nancy;
using Nancy.Authentication.Digest;
using Nancy.Bootstrapper;
using Nancy.TinyIoc;

namespace mediaserver.webserver
{
    public class WebServerBootstrapper : DefaultNancyBootstrapper
    {
        protected override void ApplicationStartup(TinyIoCContainer container, IPipelines pipelines)
        {
            base.ApplicationStartup(container, pipelines);

            pipelines.EnableDigestAuthentication(
                new DigestAuthenticationConfiguration(
                    container.Resolve<IUserValidator>(),
                    "SSM Server"
                ));
        }
    }
}
