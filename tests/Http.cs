/*
 * Routes this process's web requests to a local listener by replacing WebRequest.DefaultWebProxy.
 * Http picks a free loopback port and points the proxy at it, either with nothing listening,
 * behind the stub TileServer, or behind a ScriptedServer. ScriptedServer answers on a background
 * thread with set status codes and content types until Dispose closes its listener. Nothing puts
 * the proxy back, so each network test sets its own before its first request.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TaldaZo.Stubs;
using Xunit;

// WebRequest.DefaultWebProxy and MainForm.isRegistered are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TaldaZo.Tests
{
    /// <summary>
    /// Points every request of this process at a listener on 127.0.0.1.
    /// </summary>
    internal static class Http
    {
        internal static int FreePort()
        {
            // Port 0 lets the operating system pick an unused port, which is read back and
            // released for the caller to bind.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        internal static void UseProxy(int port)
        {
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/");
        }

        internal static HttpListener StartStandIn()
        {
            int port = FreePort();
            // The stub server starts on the port before the proxy is switched, and the caller owns
            // the returned listener.
            HttpListener listener = TileServer.Start(port);
            UseProxy(port);
            return listener;
        }

        internal static string NewFolder()
        {
            return Path.Combine(Path.GetTempPath(), "taldazo-" + Guid.NewGuid().ToString("N"));
        }
    }

    /// <summary>
    /// Answers the n-th request with the n-th answer, and later ones with the last.
    /// </summary>
    internal sealed class ScriptedServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly int[] statusCodes;
        private readonly string[] contentTypes;
        private int requests;

        /// <param name="answers">Pairs of status code and content type; "image/png" sends a tile.</param>
        internal ScriptedServer(params object[] answers)
        {
            // Answers come in pairs, so an odd last element is ignored; an element of the wrong
            // type makes the casts below throw InvalidCastException.
            this.statusCodes = new int[answers.Length / 2];
            this.contentTypes = new string[answers.Length / 2];
            for (int i = 0; i < this.statusCodes.Length; i++)
            {
                this.statusCodes[i] = (int)answers[2 * i];
                this.contentTypes[i] = (string)answers[2 * i + 1];
            }
            int port = Http.FreePort();
            // The wildcard host accepts proxied requests whatever host their URL names.
            this.listener.Prefixes.Add("http://*:" + port + "/");
            this.listener.Start();
            Http.UseProxy(port);
            Thread thread = new Thread(new ThreadStart(this.Serve));
            // A background thread does not keep the test process alive if Dispose is never called.
            thread.IsBackground = true;
            thread.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    // Blocks until a request arrives; once Dispose closes the listener this
                    // throws, and the empty catch ends the loop.
                    HttpListenerContext context = this.listener.GetContext();
                    // Clamps to the last answer: with answers (200, text/plain) and (404,
                    // text/html), requests 0, 1 and 2 use indexes 0, 1 and 1.
                    int i = Math.Min(this.requests++, this.statusCodes.Length - 1);
                    // Every content type except image/png gets this short text body.
                    byte[] body = System.Text.Encoding.ASCII.GetBytes("blocked");
                    if (this.contentTypes[i] == "image/png")
                    {
                        // The image/png answer carries a blank 256 × 256 PNG.
                        using (Bitmap bitmap = new Bitmap(256, 256))
                        using (MemoryStream stream = new MemoryStream())
                        {
                            bitmap.Save(stream, ImageFormat.Png);
                            body = stream.ToArray();
                        }
                    }
                    context.Response.StatusCode = this.statusCodes[i];
                    context.Response.ContentType = this.contentTypes[i];
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    // Closing the response sends it and frees the connection for the next request.
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            this.listener.Close();
        }
    }
}
