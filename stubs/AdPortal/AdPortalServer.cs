// Stand-in for the studio's house-ad portal server, which is not on this machine: an HttpListener on
// a free loopback port, started in-process. GET /listadpopup answers {"result":[...]} with the ads in
// ads.json beside this file; each ad's img is a path on this server, which serves a placeholder PNG.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace AdPortal
{
    public class AdPortalServer
    {
        private static readonly string sFolder = Path.Combine(AppContext.BaseDirectory, "AdPortal");
        private readonly HttpListener mListener = new HttpListener();

        public string Url { get; private set; }

        public static AdPortalServer Start()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            AdPortalServer server = new AdPortalServer { Url = "http://127.0.0.1:" + port };
            server.mListener.Prefixes.Add(server.Url + "/");
            server.mListener.Start();
            Task.Run(server.Serve);
            return server;
        }

        public void Stop()
        {
            mListener.Close();
        }

        private void Serve()
        {
            while (mListener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = mListener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
                {
                    return;
                }
                string path = context.Request.Url.AbsolutePath;
                byte[] body = null;
                if (path == "/listadpopup")
                {
                    body = Encoding.UTF8.GetBytes("{\"result\":" + File.ReadAllText(Path.Combine(sFolder, "ads.json")) + "}");
                    context.Response.ContentType = "application/json";
                }
                else if (path.StartsWith("/img/"))
                {
                    body = File.ReadAllBytes(Path.Combine(sFolder, "placeholder.png"));
                    context.Response.ContentType = "image/png";
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                if (body != null)
                {
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                context.Response.Close();
            }
        }
    }
}
