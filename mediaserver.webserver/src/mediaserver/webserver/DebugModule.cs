/*
 * Serves a debug index page at /debug linking to debug subpages, and returns the channel list from
 * Units as formatted JSON at /debug/channels.
 */
using System.Net;
using Nancy;
using mediaserver.weldelor.json;
using mediaserver.weldelor.units;

namespace mediaserver.webserver {

    public class DebugModule : NancyModule {
        public DebugModule (){        
            
            Get["/debug"] = x => {
                string output = "";
                // The Host header is HTML-encoded before it goes into the href attributes, so each
                // link points back to the same host and opens in a new tab.
                string host = WebUtility.HtmlEncode(Request.Headers.Host);
                output += "<a href=\"http://" + host + "/debug/channels\" target=\"_blank\" style=\"text-decoration: none;\"> channels </a> <br>";

                output += "<a href=\"http://" + host + "/debug/mediasession\" target=\"_blank\" style=\"text-decoration: none;\"> media session </a> <br>";

                output += "<a href=\"http://" + host + "/debug/agents\" target=\"_blank\" style=\"text-decoration: none;\"> agents </a> <br>";
                
                // The text/html type makes the browser render the links rather than show raw
                // markup.
                return Response.AsText(output, "text/html");
            };

            Get["/debug/channels"] = x => {
                return Response.AsText(JSON.PrettyFROM(Units.getChannels()), "application/json");
            };
        }
    }
}
