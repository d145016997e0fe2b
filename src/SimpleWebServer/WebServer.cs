using System;
using System.Net;
using System.Text;
using System.Threading;

namespace SimpleWebServer
{
    /// <summary>
    /// Wraps HttpListener. Each request is answered with the responder's string, sent as UTF-8.
    /// </summary>
    public class WebServer
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Func<HttpListenerRequest, string> _responderMethod;

        public WebServer(string[] prefixes, Func<HttpListenerRequest, string> method)
        {
            if (!HttpListener.IsSupported)
                throw new NotSupportedException(
                    "Needs Windows XP SP2, Server 2003 or later.");

            // URI prefixes are required, for example 
            // "http://localhost:8080/index/".
            if (prefixes == null || prefixes.Length == 0)
                throw new ArgumentException("prefixes");

            // A responder method is required
            if (method == null)
                throw new ArgumentException("method");

            // Enumerate the prefixes and add them to the HttpListener.
            foreach (string s in prefixes)
                _listener.Prefixes.Add(s);

            _responderMethod = method;

            // Any start failure, such as the port already being taken, shows its message and ends
            // the process with exit code 1. The constructor never returns with a stopped listener.
            try
            {
                _listener.Start();
                
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, "Maybe service already running");
                System.Windows.Forms.Application.Exit();
                Environment.Exit(1);
            }
        }

        public WebServer(Func<HttpListenerRequest, string> method, params string[] prefixes)
            : this(prefixes, method) {
            
        }

        // Loop here to begin processing of new requests.
        public void Run()
        {
            // The accept loop runs on a pool thread, so Run returns at once. GetContext blocks
            // until a request arrives, and each context gets its own work item. Requests can
            // therefore run in parallel, and the responder must allow concurrent calls.
            ThreadPool.QueueUserWorkItem((o) =>
            {
                Console.WriteLine("Webserver running...");
                try
                {
                    // After Stop, GetContext throws; the outer catch then ends this loop and the
                    // accept thread.
                    while (_listener.IsListening)
                    {
                        ThreadPool.QueueUserWorkItem((c) =>
                        {
                            var ctx = c as HttpListenerContext;
                            try
                            {
                                WrapperThreadFunctionRunner(ctx);
                            }
                            catch (Exception e) {
                                Console.Write(e.ToString());
                            }
                            finally
                            {
                                // always close the stream
                                ctx.Response.OutputStream.Close();
                            }
                        }, _listener.GetContext());
                    }
                }
                catch
                {
                }
            });
        }

        // Stop the HttpListener object and cease processing requests.
        public void Stop()
        {
            _listener.Stop();
            _listener.Close();
        }

        /// <summary>
        /// A responder exception is written to the console. The response then goes out with no body
        /// and the default status, and the caller closes the stream.
        /// </summary>
        public void WrapperThreadFunctionRunner(HttpListenerContext ctx) {
            try
            {
                string rstr = _responderMethod(ctx.Request);
                byte[] buf = Encoding.UTF8.GetBytes(rstr);
                // The length must be set before the first write, because writing starts sending
                // the headers.
                ctx.Response.ContentLength64 = buf.Length;
                ctx.Response.OutputStream.Write(buf, 0, buf.Length);
            }
            catch (Exception e)
            {
                Console.Write(e.ToString());
            }
        }
    }
}
