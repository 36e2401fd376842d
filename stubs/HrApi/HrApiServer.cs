// Stands in for the HR web API: a local HTTP server on 127.0.0.1 that takes the signed POST
// requests ({"parameters": ..., "Header": {...}}), keeps them, and answers each route with the
// reply the test hands it, in the API's shape, its header signed by the test's signer with the
// request's id. A route without a reply gets 404 with an error body, as the API gives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.HrApi
{
    public class HrApiServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Tuple<int, string, object>> replies = new Dictionary<string, Tuple<int, string, object>>();
        private readonly string projectCode;
        private readonly Func<object, string, string, string> sign;

        /// <summary>
        /// sign(data, requestId, messageTime) gives the reply's authorization hash.
        /// </summary>
        public HrApiServer(string projectCode, Func<object, string, string, string> sign)
        {
            this.projectCode = projectCode;
            this.sign = sign;

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            BaseUrl = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string BaseUrl { get; }

        /// <summary>
        /// Requests received: route (e.g. "v1/users/update") and body.
        /// </summary>
        public List<Tuple<string, JObject>> Requests { get; } = new List<Tuple<string, JObject>>();

        /// <summary>
        /// Answers the route with the status code (HTTP and in the body) and data.
        /// </summary>
        public void Reply(string route, object data, int statusCode = 200, string message = "")
        {
            lock (replies)
            {
                replies[route] = Tuple.Create(statusCode, message, data);
            }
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

                string route = context.Request.Url.AbsolutePath.Trim('/');
                JObject body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = JObject.Parse(reader.ReadToEnd());
                }

                lock (Requests)
                {
                    Requests.Add(Tuple.Create(route, body));
                }

                Tuple<int, string, object> reply;
                lock (replies)
                {
                    replies.TryGetValue(route, out reply);
                }

                reply = reply ?? Tuple.Create(404, "Nieznana ścieżka " + route, (object)null);
                string requestId = (string)body["Header"]?["requestId"];
                string messageTime = ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
                var answer = new JObject
                {
                    ["status"] = reply.Item1 == 200 ? "success" : "error",
                    ["statusCode"] = reply.Item1,
                    ["message"] = reply.Item2,
                    ["data"] = reply.Item3 == null ? null : JToken.FromObject(reply.Item3),
                    ["header"] = new JObject
                    {
                        ["projectCode"] = projectCode,
                        ["authorizationHash"] = sign(reply.Item3, requestId, messageTime),
                        ["requestId"] = requestId,
                        ["messageTime"] = messageTime,
                    },
                };

                byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
                context.Response.StatusCode = reply.Item1;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
