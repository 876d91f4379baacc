/*
 * Builds a Nancy response that streams multipart/x-mixed-replace parts using chunked transfer.
 * Nancy calls the Contents delegate with the output stream; the delegate stores that stream and
 * writes the first part. After that, Write can push further parts to the same stream, and Close
 * ends it. Each part is the boundary line, a Content-type line for JSON or plain text, a blank
 * line, the data, and then two CRLFs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Nancy;
using Newtonsoft.Json;

namespace SunapiServerWeb
{
    public class StreamWriterResponse : Response
    {
        string newline = "\r\n";
        string contentTypeJson = "Content-type:application/json";
        string contentTypeText = "Content-type:text/plain";
        /// <summary>
        /// This must equal the boundary parameter in streamContentType, with the two leading dashes
        /// that multipart framing puts before it.
        /// </summary>
        string boundaryMsg = "--NorreVo";
        string streamContentType = "multipart/x-mixed-replace; boundary=NorreVo";
        private Stream responseStream;


        public StreamWriterResponse(IResponseFormatter formatter, CONTENT_TYPE contentType, string data)
        {
            ContentType = streamContentType;
            Headers.Add("Transfer-Encoding", "chunked");
            Headers.Add("X-Content-Type-Options", "nosniff");
 
            Contents = s =>
            {
                responseStream = s;
                Write(contentType, data);
            };
        }

        public void Write(CONTENT_TYPE contentType, string data)
        {
            // Until Nancy has invoked Contents and handed over the stream, calls are silently
            // dropped.
            if(responseStream == null)
            {
                return;
            }

            // The whole part is assembled in memory, copied to the response in one go, and
            // flushed, so the client receives it immediately.
            Stream writeStream = new MemoryStream();
            string str;
            if (contentType == CONTENT_TYPE.JSON)
            {
                str = boundaryMsg + newline + contentTypeJson + newline;
            }
            else
            {
                str = boundaryMsg + newline + contentTypeText + newline;
            }
            WriteStream(ref writeStream, ref str);
            WriteStream(ref writeStream, ref newline);
            WriteStream(ref writeStream, ref data);
            WriteStream(ref writeStream, ref newline);
            WriteStream(ref writeStream, ref newline);

            writeStream.Position = 0;
            writeStream.CopyTo(responseStream);
            responseStream.Flush();
        }

        private void WriteStream(ref Stream stream, ref string data)
        {
            var buffer = Encoding.UTF8.GetBytes(data);
            stream.Write(buffer, 0, buffer.Length);
        }

        public void Close()
        {
            responseStream.Close();
        }
    }

}
