/*
 * Builds a Nancy response that sends the client to a given location with an empty HTML body,
 * choosing 301, 307 or 303 from the redirect kind.
 */
using Nancy;

namespace SunapiServerWeb
{
    public class RedirectResponse : Response
    {
        public RedirectResponse(string location, RedirectType type = RedirectType.SeeOther)
        {
            Headers.Add("Location", location);
            Contents = GetStringContents(string.Empty);
            ContentType = "text/html";

            switch (type)
            {
                case RedirectType.Temporary:
                    StatusCode = HttpStatusCode.TemporaryRedirect;
                    break;
                case RedirectType.Permanent:
                    StatusCode = HttpStatusCode.MovedPermanently;
                    break;
                // SeeOther, and any undefined cast enum value, land here and give 303, which is
                // also the constructor's default.
                default:
                    StatusCode = HttpStatusCode.SeeOther;
                    break;
            }
        }

        public enum RedirectType
        {
            Permanent,
            Temporary,
            SeeOther
        }
    }
}
