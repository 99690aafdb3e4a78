// Stands in for the licence server, an outside server: it answers the REST LicenseServerApi and
// the SOAP LicenseRegistration service that the Management Server calls, and refuses every request
// (no licence is known, no activation key is issued, no registration is taken).
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace LicenseServerStandIn
{
    /// <summary>
    /// Handles requests one at a time on a background loop: a path ending in
    /// /LicenseRegistration.asmx gets a SOAP 1.2 Sender fault with status 500, an
    /// /api/licenses/.../activationkey path gets 403, and any other path gets 404. The loop ends
    /// once GetContext throws, as it does after the listener stops.
    /// </summary>
    public static class LicenseServerStandIn
    {
        /// <summary>
        /// Serves under prefix (e.g. http://127.0.0.1:5199/LicenseServer/) until the listener is stopped.
        /// </summary>
        public static HttpListener Start(string prefix)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix.EndsWith("/") ? prefix : prefix + "/");
            listener.Start();
            Task.Run(() => Serve(listener));
            return listener;
        }

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5199/LicenseServer/";
            using (var listener = Start(prefix))
            {
                Console.WriteLine("Licence server stand-in (refuses every request) on " + prefix);
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }

        private static void Serve(HttpListener listener)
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

                string path = context.Request.Url.AbsolutePath;
                Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery);
                if (path.EndsWith("/LicenseRegistration.asmx", StringComparison.OrdinalIgnoreCase))
                {
                    Reply(context, 500, "application/soap+xml; charset=utf-8",
                        "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://www.w3.org/2003/05/soap-envelope\"><soap:Body><soap:Fault>" +
                        "<soap:Code><soap:Value>soap:Sender</soap:Value></soap:Code>" +
                        "<soap:Reason><soap:Text xml:lang=\"en\">The licence server refuses this registration.</soap:Text></soap:Reason>" +
                        "</soap:Fault></soap:Body></soap:Envelope>");
                }
                else if (path.Contains("/api/licenses/") && path.EndsWith("/activationkey", StringComparison.OrdinalIgnoreCase))
                {
                    Reply(context, 403, "application/json", "{\"message\":\"The licence server refuses this activation.\"}");
                }
                else
                {
                    Reply(context, 404, "application/json", "{\"message\":\"The licence server knows no such licence.\"}");
                }
            }
        }

        private static void Reply(HttpListenerContext context, int statusCode, string contentType, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = statusCode;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
