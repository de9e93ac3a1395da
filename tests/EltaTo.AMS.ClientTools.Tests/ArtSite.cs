/*
 * Serves one image over HTTP on the loopback address, so tests can point code at a real URL. The
 * constructor finds a free port, starts an HttpListener on it and starts a background thread that
 * answers requests one at a time. A request for the path of Image gets the bytes; any other path,
 * Missing among them, gets 404. Dispose closes the listener, which makes the waiting GetContext
 * throw and so ends the thread.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace EltaTo.AMS.ClientTools.Tests
{
    /// <summary>
    /// A web site on 127.0.0.1 serving one image, as a metadata service serves posters.
    /// </summary>
    public sealed class ArtSite : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly byte[] _image;

        public Uri Image { get; private set; }
        public Uri Missing { get; private set; }

        public ArtSite(byte[] image)
        {
            _image = image;
            // Binding to port 0 lets the system choose a free port; the probe is stopped at once
            // so the HttpListener can register that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string root = "http://127.0.0.1:" + port + "/";
            Image = new Uri(root + "poster.jpg");
            Missing = new Uri(root + "missing.jpg");
            _listener.Prefixes.Add(root);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch { return; }
                // Only the path is compared, so a query string on the poster URL still gets the
                // image.
                if (context.Request.Url.AbsolutePath == Image.AbsolutePath)
                    context.Response.OutputStream.Write(_image, 0, _image.Length);
                else
                    context.Response.StatusCode = 404;
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
