// Stand-in for Nancy.Hosting.Self (not served): NancyHost as 008 mediaserver.webserver starts it and
// NancyStreamHost as 025 SunapiServerWeb starts it, both on System.Net.HttpListener.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Nancy.Hosting.Self
{
    /// <summary>
    /// In this stub the class has no members, unlike Nancy's HostConfiguration, which carries host
    /// settings such as RewriteLocalhost and UrlReservations.
    /// </summary>
    public class HostConfiguration
    {
    }

    /// <summary>
    /// Listens on the base URIs ("localhost" becomes "+", so other machines reach it too) and answers
    /// each request on the thread pool; every answer is sent whole and the connection's response closed.
    /// </summary>
    public class NancyHost : IDisposable
    {
        private readonly Uri[] baseUris;
        internal Assembly creator;
        private HttpListener listener;
        private NancyEngine engine;
        private CancellationTokenSource stopping;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NancyHost(HostConfiguration configuration, params Uri[] baseUris)
        {
            // The configuration argument is ignored here, so Start always turns "localhost" into
            // "+". Nancy does that only while RewriteLocalhost is true, which is its default.
            this.baseUris = baseUris;
            creator = Assembly.GetCallingAssembly();
        }

        public void Start()
        {
            engine = new NancyEngine(creator);
            var newListener = new HttpListener();
            foreach (Uri uri in baseUris)
            {
                string host = string.Equals(uri.Host, "localhost", StringComparison.OrdinalIgnoreCase) ? "+" : uri.Host;
                string path = uri.AbsolutePath.EndsWith("/") ? uri.AbsolutePath : uri.AbsolutePath + "/";
                newListener.Prefixes.Add(uri.Scheme + "://" + host + ":" + uri.Port + path);
            }
            newListener.Start();
            stopping = new CancellationTokenSource();
            listener = newListener;
            new Thread(() => Listen(newListener)) { IsBackground = true, Name = "NancyHost" }.Start();
        }

        public void Stop()
        {
            if (stopping != null)
            {
                stopping.Cancel();
            }
            if (listener != null)
            {
                try
                {
                    listener.Close();
                }
                catch (ObjectDisposedException)
                {
                }
                listener = null;
            }
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>True when the body stream stays open after Contents returns; its holder closes it.</summary>
        protected virtual bool KeepOpen(Response response)
        {
            return false;
        }

        private void Listen(HttpListener httpListener)
        {
            while (httpListener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = httpListener.GetContext();
                }
                catch (Exception)
                {
                    // Stop() closed the listener.
                    break;
                }
                CancellationToken token = stopping.Token;
                Task.Run(() => Process(context, token));
            }
        }

        private async Task Process(HttpListenerContext context, CancellationToken token)
        {
            try
            {
                HttpListenerRequest request = context.Request;
                var nancyRequest = new Request(request.HttpMethod, new Url(request.Url), new RequestHeaders(request.Headers),
                    request.RemoteEndPoint == null ? null : request.RemoteEndPoint.Address.ToString());
                NancyContext nancyContext = await engine.HandleRequest(nancyRequest, token);
                Write(nancyContext.Response, context.Response);
            }
            catch (Exception ex)
            {
                Trace.TraceError("Nancy: sending the response failed: {0}", ex);
                try
                {
                    context.Response.Abort();
                }
                catch (Exception)
                {
                }
            }
        }

        private void Write(Response response, HttpListenerResponse output)
        {
            output.StatusCode = (int)response.StatusCode;
            if (!string.IsNullOrEmpty(response.ContentType))
            {
                output.ContentType = response.ContentType;
            }
            foreach (var header in response.Headers)
            {
                if (string.Equals(header.Key, "Transfer-Encoding", StringComparison.OrdinalIgnoreCase))
                {
                    output.SendChunked = header.Value.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0;
                }
                else if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    output.ContentType = header.Value;
                }
                else if (!string.Equals(header.Key, "Content-Length", StringComparison.OrdinalIgnoreCase)
                    && !string.Equals(header.Key, "Keep-Alive", StringComparison.OrdinalIgnoreCase))
                {
                    output.AddHeader(header.Key, header.Value);
                }
            }

            if (KeepOpen(response))
            {
                output.SendChunked = true;
                try
                {
                    response.Contents(output.OutputStream);
                }
                catch (Exception)
                {
                    output.Abort();
                    throw;
                }
                return;
            }

            var body = new MemoryStream();
            response.Contents(body);
            if (!output.SendChunked)
            {
                output.ContentLength64 = body.Length;
            }
            body.WriteTo(output.OutputStream);
            output.Close();
        }
    }

    /// <summary>
    /// A NancyHost that leaves a multipart/x-mixed-replace answer open after its first part: the
    /// response object keeps the stream, writes later parts from any thread and closes it itself.
    /// </summary>
    public class NancyStreamHost : NancyHost
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NancyStreamHost(params Uri[] baseUris)
            : base(new HostConfiguration(), baseUris)
        {
            creator = Assembly.GetCallingAssembly();
        }

        protected override bool KeepOpen(Response response)
        {
            return response.ContentType != null
                && response.ContentType.StartsWith("multipart/x-mixed-replace", StringComparison.OrdinalIgnoreCase);
        }
    }
}
