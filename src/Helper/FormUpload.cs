/*
 * Sends one HTTP request through HttpWebRequest and can carry a multipart/form-data body built in
 * memory. MultipartFormPost sets the method, user agent, content type and at most one extra
 * header. When parameters are given, it asks GetMultipartFormData for the whole body as bytes and
 * then writes it to the request stream. The response goes back to the caller, who reads and
 * disposes it.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace AI_Image_Enalrger_Win.Helper
{
    public class FormUpload
    {
        /// <summary>
        /// Pairs the raw bytes with the file name written in the part header. No content type is
        /// kept, so every file part goes out as application/octet-stream.
        /// </summary>
        public class FileParameter
        {
            public byte[] File { get; set; }
            public string FileName { get; set; }

            public FileParameter(byte[] file, string fileName)
            {
                File = file;
                FileName = fileName;
            }
        }

        /// <summary>
        /// Sends the request and returns the response. postParameters, when not null, are written as
        /// multipart/form-data with the given boundary: a FileParameter as a file part, anything
        /// else as a plain field. The GET calls pass null and send no body.
        /// </summary>
        public static HttpWebResponse MultipartFormPost(string postUrl, string userAgent, Dictionary<string, object> postParameters, string headerkey, string headervalue, string method, string contentType, string boundary)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(postUrl);
            request.Method = method;
            request.UserAgent = userAgent;
            request.ContentType = contentType;
            // The callers shown pass "" for no extra header. In that case headervalue is ignored.
            if (!string.IsNullOrEmpty(headerkey))
            {
                request.Headers.Add(headerkey, headervalue);
            }
            // With null parameters, no body and no ContentLength are set. GET calls need this,
            // because HttpWebRequest refuses a request stream for GET.
            if (postParameters != null)
            {
                // The whole body is built first so that its exact length can be set before
                // GetRequestStream opens the stream.
                byte[] formData = GetMultipartFormData(postParameters, boundary);
                request.ContentLength = formData.Length;
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(formData, 0, formData.Length);
                }
            }
            // For a non-success status code, GetResponse throws a WebException instead of
            // returning a response. A 400 or 404 therefore reaches the caller as an exception.
            return (HttpWebResponse)request.GetResponse();
        }

        /// <summary>
        /// Each entry becomes "--boundary", its header lines, a blank line, the content and a CRLF;
        /// the closing "--boundary--" line comes last. For example, scaleRadio=4 with boundary B
        /// gives "--B\r\nContent-Disposition: form-data; name=\"scaleRadio\"\r\n\r\n4\r\n".
        /// </summary>
        private static byte[] GetMultipartFormData(Dictionary<string, object> postParameters, string boundary)
        {
            Encoding encoding = Encoding.UTF8;
            using (MemoryStream formDataStream = new MemoryStream())
            {
                foreach (var param in postParameters)
                {
                    string header = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + param.Key + "\"";
                    // The as cast gives null for any value that is not a FileParameter, strings
                    // included, so those values take the plain-field branch.
                    FileParameter fileToUpload = param.Value as FileParameter;
                    if (fileToUpload != null)
                    {
                        header += "; filename=\"" + fileToUpload.FileName + "\"\r\nContent-Type: application/octet-stream\r\n\r\n";
                        // GetByteCount gives the UTF-8 byte count, not the string length, so
                        // non-ASCII names are written in full.
                        formDataStream.Write(encoding.GetBytes(header), 0, encoding.GetByteCount(header));
                        // The bytes are copied unchanged, so the boundary text must not occur
                        // inside the file.
                        formDataStream.Write(fileToUpload.File, 0, fileToUpload.File.Length);
                    }
                    else
                    {
                        // The value becomes text through string concatenation, and a null value
                        // gives an empty field.
                        header += "\r\n\r\n" + param.Value;
                        formDataStream.Write(encoding.GetBytes(header), 0, encoding.GetByteCount(header));
                    }
                    // The literal 2 is the byte length of the CRLF that ends every part.
                    formDataStream.Write(encoding.GetBytes("\r\n"), 0, 2);
                }
                string footer = "--" + boundary + "--\r\n";
                formDataStream.Write(encoding.GetBytes(footer), 0, encoding.GetByteCount(footer));
                return formDataStream.ToArray();
            }
        }
    }
}
