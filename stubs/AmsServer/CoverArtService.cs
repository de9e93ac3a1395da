// Stand-in for the AMS management server (see AmsServer.cs): the cover art HTTP service. A POST
// of a JPEG stores it and answers its MD5; a GET answers a stored image, scaled when asked.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Stubs.AmsServer
{
    public class CoverArtService : IDisposable
    {
        private readonly AmsService _service;
        private readonly HttpListener _listener = new HttpListener();

        public string Prefix { get; private set; }

        public CoverArtService(AmsService service, string host, int port)
        {
            _service = service;
            Prefix = "http://" + host + ":" + port + "/ams/cybevan/management/";
            _listener.Prefixes.Add(Prefix);
            _listener.Start();
            new Thread(Listen) { IsBackground = true, Name = "Cover art service" }.Start();
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch { return; }
                try { Answer(context); }
                catch { context.Response.StatusCode = 500; }
                finally { context.Response.Close(); }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath.TrimEnd('/');
            if (request.HttpMethod == "POST" && path.EndsWith("/veditor/coverart"))
            {
                MemoryStream body = new MemoryStream();
                request.InputStream.CopyTo(body);
                byte[] md5 = Encoding.ASCII.GetBytes(_service.StoreArt(body.ToArray()));
                context.Response.OutputStream.Write(md5, 0, md5.Length);
                return;
            }
            byte[] jpeg = request.HttpMethod == "GET" && path.EndsWith("/vbrowser/coverart") ? _service.FindArt(request.QueryString["MD5"]) : null;
            if (jpeg == null)
            {
                context.Response.StatusCode = 404;
                return;
            }
            int height, width;
            int.TryParse(request.QueryString["Height"], out height);
            int.TryParse(request.QueryString["Width"], out width);
            if (height > 0 || width > 0)
                jpeg = Scale(jpeg, height, width);
            context.Response.ContentType = "image/jpeg";
            context.Response.OutputStream.Write(jpeg, 0, jpeg.Length);
        }

        /// <summary>
        /// A side of 0 keeps its size; -1 follows the other side, keeping the aspect ratio.
        /// </summary>
        private static byte[] Scale(byte[] jpeg, int height, int width)
        {
            using (Image image = Image.FromStream(new MemoryStream(jpeg)))
            {
                int w = width > 0 ? width : image.Width;
                int h = height > 0 ? height : image.Height;
                if (width < 0)
                    w = Math.Max(1, image.Width * h / image.Height);
                if (height < 0)
                    h = Math.Max(1, image.Height * w / image.Width);
                using (Bitmap scaled = new Bitmap(w, h))
                {
                    using (Graphics g = Graphics.FromImage(scaled))
                        g.DrawImage(image, 0, 0, w, h);
                    MemoryStream result = new MemoryStream();
                    scaled.Save(result, ImageFormat.Jpeg);
                    return result.ToArray();
                }
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
