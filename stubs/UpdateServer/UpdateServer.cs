// Stand-in for the update server: a small HTTP server on 127.0.0.1 serving the files of one folder
// (online app version, latest firmware date, firmware file, download page).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace StandIn.Update
{
    public static class UpdateServer
    {
        private static HttpListener _listener;
        private static string _folder;

        /// <summary>
        /// Serves the files under folder on 127.0.0.1:port (0 = any free port) and returns the base
        /// URL "http://127.0.0.1:PORT/". A running server is stopped first.
        /// </summary>
        public static string Start(string folder, int port)
        {
            Stop();
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint) probe.LocalEndpoint).Port;
                probe.Stop();
            }

            _folder = Path.TrimEndingDirectorySeparator(Path.GetFullPath(folder)) + Path.DirectorySeparatorChar;
            string baseUrl = "http://127.0.0.1:" + port + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            _listener = listener;
            new Thread(() => Serve(listener)) { IsBackground = true, Name = "UpdateServer" }.Start();
            return baseUrl;
        }

        public static void Stop()
        {
            if (_listener == null)
                return;
            _listener.Close();
            _listener = null;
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
                Answer(context);
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                string relative = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
                string path = Path.GetFullPath(Path.Combine(_folder, relative));
                if (!path.StartsWith(_folder, StringComparison.Ordinal) || !File.Exists(path))
                {
                    response.StatusCode = 404;
                }
                else
                {
                    byte[] body = File.ReadAllBytes(path);
                    response.ContentType = path.EndsWith(".html") ? "text/html" : path.EndsWith(".txt") ? "text/plain" : "application/octet-stream";
                    response.ContentLength64 = body.Length;
                    response.OutputStream.Write(body, 0, body.Length);
                }
                response.Close();
            }
            catch (Exception)
            {
                response.Abort();
            }
        }
    }
}
