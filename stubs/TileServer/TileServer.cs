// Stand-in for the map tile servers and the licence server, which cannot be reached here. It is
// not the real service: it draws each tile it is asked for, and refuses every registration.
// Run it as "TileServer PORT" and point the program at it with http_proxy=http://127.0.0.1:PORT.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace TaldaZo.Stubs
{
    /// <summary>
    /// Answers /tiles/{layer}{quadkey}.{ext} with a drawn 256x256 tile, InstallManager.aspx with a
    /// refusal, and anything else with 404.
    /// </summary>
    public static class TileServer
    {
        private static readonly Regex tilePath = new Regex(@"^/tiles/([rah])([0-3]+)\.(png|jpg)$");

        /// <summary>
        /// Listens on every host name at the given port and answers on a thread of its own.
        /// </summary>
        public static HttpListener Start(int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://*:{0}/", port));
            listener.Start();
            Thread thread = new Thread(new ParameterizedThreadStart(Serve));
            thread.IsBackground = true;
            thread.Start(listener);
            return listener;
        }

        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]));
            Console.WriteLine("Tile and licence stand-in listening on port {0}.", args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        private static void Serve(object state)
        {
            HttpListener listener = (HttpListener)state;
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    break;
                }
                catch (ObjectDisposedException)
                {
                    break;
                }
                Answer(context);
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            string path = context.Request.Url.AbsolutePath;
            Match match = tilePath.Match(path);
            byte[] body;
            if (match.Success)
            {
                bool png = match.Groups[3].Value == "png";
                body = DrawTile(match.Groups[1].Value, match.Groups[2].Value, png ? ImageFormat.Png : ImageFormat.Jpeg);
                response.ContentType = png ? "image/png" : "image/jpeg";
            }
            else if (path.EndsWith("/InstallManager.aspx", StringComparison.OrdinalIgnoreCase))
            {
                body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><Install><Activation>Failed</Activation></Install>");
                response.ContentType = "text/xml";
            }
            else
            {
                body = new byte[0];
                response.StatusCode = 404;
            }
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        /// <summary>
        /// Each quadkey digit holds one bit of x (1) and one of y (2), most significant first.
        /// </summary>
        private static byte[] DrawTile(string layer, string quadkey, ImageFormat format)
        {
            int x = 0;
            int y = 0;
            foreach (char digit in quadkey)
            {
                x = (x << 1) | ((digit - '0') & 1);
                y = (y << 1) | ((digit - '0') >> 1);
            }
            Color color = layer == "r" ? Color.Beige : layer == "a" ? Color.DarkGreen : Color.SteelBlue;
            using (Bitmap bitmap = new Bitmap(256, 256))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 14))
            using (MemoryStream stream = new MemoryStream())
            {
                graphics.Clear(color);
                graphics.DrawRectangle(Pens.Gray, 0, 0, 255, 255);
                graphics.DrawString(string.Format("x={0} y={1} z={2}", x, y, quadkey.Length), font, Brushes.Black, 10, 10);
                bitmap.Save(stream, format);
                return stream.ToArray();
            }
        }
    }
}
