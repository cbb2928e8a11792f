// Stand-in for the account service (api/User/Login, api/User/UpdateDownloadCount) and the enlarging
// service (upload, status/, query/, results/), which can't be had here. It answers the requests as
// the program makes and reads them; nothing is enlarged: a result is the uploaded file itself.
// Accounts come from accounts.txt beside it, one a line: user name, password, images left, create
// date. Every account answers as a Free Member (registerType "0").
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PhotoService
{
    public class Server
    {
        private class Account
        {
            public string Password;
            public int ImagesLeft;
            public string CreateDate;
        }

        // Multipart bodies are read as Latin-1, which maps each byte to one character and back.
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        private readonly Dictionary<string, byte[]> tasks = new Dictionary<string, byte[]>();
        private readonly Dictionary<string, byte[]> results = new Dictionary<string, byte[]>();

        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: mono PhotoService.exe http://127.0.0.1:8080/");
                return;
            }
            new Server(args[0]);
            Console.WriteLine("Listening on {0}", args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts listening on the prefix and answers on a thread of its own until Stop.
        /// </summary>
        public Server(string prefix)
        {
            foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "accounts.txt")))
            {
                string[] fields = line.Split(',');
                if (fields.Length == 4)
                {
                    accounts[fields[0]] = new Account { Password = fields[1], ImagesLeft = int.Parse(fields[2]), CreateDate = fields[3] };
                }
            }
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(context.Request, context.Response);
                }
                catch (Exception ex)
                {
                    Answer(context.Response, 500, ex.Message);
                }
            }
        }

        private void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath.TrimStart('/');
            string id = path.Substring(path.IndexOf('/') + 1);
            if (request.HttpMethod == "POST" && path == "api/User/Login")
            {
                JObject user = JObject.Parse(ReadText(request));
                Answer(response, 200, Login((string)user["userName"], (string)user["password"]));
            }
            else if (request.HttpMethod == "POST" && path == "api/User/UpdateDownloadCount")
            {
                string token = (request.Headers["Authorization"] ?? "").Replace("Bearer ", "");
                if (!tokens.ContainsKey(token))
                {
                    Answer(response, 200, Json("401", "Please login again", null));
                    return;
                }
                Account account = accounts[tokens[token]];
                if (account.ImagesLeft > 0)
                {
                    account.ImagesLeft--;
                }
                Answer(response, 200, Json("200", "Download count updated", AccountData(tokens[token], token)));
            }
            else if (request.HttpMethod == "POST" && path == "upload")
            {
                Upload(request, response);
            }
            else if (request.HttpMethod == "GET" && path.StartsWith("status/") && tasks.ContainsKey(id))
            {
                Answer(response, 200, "success");
            }
            else if (request.HttpMethod == "GET" && path.StartsWith("query/") && tasks.ContainsKey(id))
            {
                Answer(response, 200, ((tasks[id].Length + 1023) / 1024).ToString());
            }
            else if (request.HttpMethod == "GET" && path.StartsWith("results/") && results.ContainsKey(id))
            {
                Answer(response, 200, results[id]);
            }
            else
            {
                Answer(response, 404, "Not found");
            }
        }

        private string Login(string userName, string password)
        {
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
            {
                return Json("400", "Please enter your user name and password", null);
            }
            if (!accounts.ContainsKey(userName))
            {
                return Json("401", "No account has this user name", null);
            }
            if (accounts[userName].Password != password)
            {
                return Json("401", "The password is wrong", null);
            }
            string token = Guid.NewGuid().ToString("N");
            tokens[token] = userName;
            return Json("200", "Login successfully", AccountData(userName, token));
        }

        /// <summary>
        /// Keeps the file part under a new task id with its scale, and answers the id as the body.
        /// </summary>
        private void Upload(HttpListenerRequest request, HttpListenerResponse response)
        {
            Match boundary = Regex.Match(request.ContentType ?? "", "boundary=(.+)$");
            byte[] file = null;
            string scale = "";
            foreach (string part in ReadText(request, Latin1).Split(new[] { "--" + boundary.Groups[1].Value }, StringSplitOptions.None))
            {
                int headerEnd = part.IndexOf("\r\n\r\n");
                if (!boundary.Success || headerEnd < 0)
                {
                    continue;
                }
                string headers = part.Substring(0, headerEnd);
                string content = part.Substring(headerEnd + 4, part.Length - headerEnd - 6);
                if (headers.Contains("filename="))
                {
                    file = Latin1.GetBytes(content);
                }
                else if (headers.Contains("name=\"scaleRadio\""))
                {
                    scale = content;
                }
            }
            if (file == null)
            {
                Answer(response, 400, "No file");
                return;
            }
            string taskId = Guid.NewGuid().ToString("N");
            tasks[taskId] = file;
            results[taskId + "_" + scale + "x.jpg"] = file;
            Answer(response, 200, taskId);
        }

        private object AccountData(string userName, string token)
        {
            Account account = accounts[userName];
            return new { userName, registerType = "0", createDate = account.CreateDate, token, endDate = "", downloadCount = account.ImagesLeft.ToString() };
        }

        private static string Json(string status, string message, object data)
        {
            return JsonConvert.SerializeObject(new { status, message, data });
        }

        private static string ReadText(HttpListenerRequest request, Encoding encoding = null)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, encoding ?? Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        private static void Answer(HttpListenerResponse response, int statusCode, string body)
        {
            Answer(response, statusCode, Encoding.UTF8.GetBytes(body));
        }

        private static void Answer(HttpListenerResponse response, int statusCode, byte[] body)
        {
            response.StatusCode = statusCode;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
