// Stand-in for the Nancy web framework (not served): the response side that 025 SunapiServerWeb and
// 008 mediaserver.webserver use - status codes, Response, the module's response formatter (AsText,
// AsJson), the JSON setting and the stream wrapper the Digest hook writes through.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Nancy
{
    /// <summary>The HTTP status codes the callers name; any other number can be cast, e.g. (HttpStatusCode)490.</summary>
    public enum HttpStatusCode
    {
        OK = 200,
        MovedPermanently = 301,
        SeeOther = 303,
        TemporaryRedirect = 307,
        BadRequest = 400,
        Unauthorized = 401,
        Forbidden = 403,
        NotFound = 404,
        InternalServerError = 500,
        NotImplemented = 501
    }

    /// <summary>
    /// One HTTP answer. Contents writes the body to the stream the host hands it; the host sends it
    /// with StatusCode, ContentType and Headers.
    /// </summary>
    public class Response
    {
        public Response()
        {
            StatusCode = HttpStatusCode.OK;
            ContentType = "text/html";
            Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Contents = s => { };
        }

        public HttpStatusCode StatusCode { get; set; }

        public string ContentType { get; set; }

        public IDictionary<string, string> Headers { get; set; }

        public Action<Stream> Contents { get; set; }

        protected static Action<Stream> GetStringContents(string contents)
        {
            return s =>
            {
                byte[] bytes = Encoding.UTF8.GetBytes(contents ?? string.Empty);
                s.Write(bytes, 0, bytes.Length);
            };
        }

        /// <summary>A bare status answer with an empty body, as routes and hooks return it.</summary>
        public static implicit operator Response(HttpStatusCode statusCode)
        {
            return new Response { StatusCode = statusCode };
        }
    }

    /// <summary>What a module offers as its Response property; the extension methods below build answers on it.</summary>
    public interface IResponseFormatter
    {
    }

    internal sealed class ResponseFormatter : IResponseFormatter
    {
    }

    public static class FormatterExtensions
    {
        public static Response AsText(this IResponseFormatter formatter, string contents)
        {
            return new Responses.TextResponse(contents, "text/plain");
        }

        public static Response AsText(this IResponseFormatter formatter, string contents, string contentType)
        {
            return new Responses.TextResponse(contents, contentType);
        }

        public static Response AsJson(this IResponseFormatter formatter, object model, HttpStatusCode statusCode = HttpStatusCode.OK)
        {
            return new Responses.JsonResponse(model) { StatusCode = statusCode };
        }
    }
}

namespace Nancy.Responses
{
    /// <summary>A UTF-8 text body with the given content type.</summary>
    public class TextResponse : Response
    {
        public TextResponse(string contents, string contentType = "text/plain")
        {
            ContentType = contentType;
            Contents = GetStringContents(contents);
        }
    }

    /// <summary>The model serialized to JSON; member names keep their casing when JsonSettings.RetainCasing is set, else camelCase.</summary>
    public class JsonResponse : Response
    {
        public JsonResponse(object model)
        {
            var settings = new JsonSerializerSettings();
            if (!Json.JsonSettings.RetainCasing)
            {
                settings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            }
            ContentType = "application/json";
            Contents = GetStringContents(JsonConvert.SerializeObject(model, settings));
        }
    }
}

namespace Nancy.Json
{
    public static class JsonSettings
    {
        /// <summary>True: JSON member names are written as declared; false: in camelCase.</summary>
        public static bool RetainCasing { get; set; }
    }
}

namespace Nancy.IO
{
    /// <summary>Passes reads and writes to the wrapped stream; closing or disposing it leaves that stream open.</summary>
    public class UnclosableStreamWrapper : Stream
    {
        private readonly Stream baseStream;

        public UnclosableStreamWrapper(Stream baseStream)
        {
            if (baseStream == null)
            {
                throw new ArgumentNullException("baseStream");
            }
            this.baseStream = baseStream;
        }

        public override bool CanRead { get { return baseStream.CanRead; } }
        public override bool CanSeek { get { return baseStream.CanSeek; } }
        public override bool CanWrite { get { return baseStream.CanWrite; } }
        public override long Length { get { return baseStream.Length; } }
        public override long Position { get { return baseStream.Position; } set { baseStream.Position = value; } }
        public override void Flush() { baseStream.Flush(); }
        public override int Read(byte[] buffer, int offset, int count) { return baseStream.Read(buffer, offset, count); }
        public override long Seek(long offset, SeekOrigin origin) { return baseStream.Seek(offset, origin); }
        public override void SetLength(long value) { baseStream.SetLength(value); }
        public override void Write(byte[] buffer, int offset, int count) { baseStream.Write(buffer, offset, count); }

        public override void Close()
        {
            // The wrapped stream stays open; only what was written so far is pushed on.
            baseStream.Flush();
        }

        protected override void Dispose(bool disposing)
        {
        }
    }
}
