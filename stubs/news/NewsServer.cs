// Stand-in for the game's news and changelog web server: serves files from a local folder,
// laid out as <root>/<host>/<path>, over plain HTTP. Point HTTP_PROXY at ProxyUrl so that
// requests for e.g. http://updates.example/... reach it (absolute-form); origin-form with a Host header works too.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace News
{
    public sealed class NewsServer : IDisposable
    {
        readonly TcpListener listener;
        readonly string root;
        readonly CancellationTokenSource stop = new CancellationTokenSource();
        const string Text = "text/plain; charset=utf-8";

        public int Port { get; }
        public string ProxyUrl => "http://127.0.0.1:" + Port;

        NewsServer(string root)
        {
            this.root = Path.TrimEndingDirectorySeparator(Path.GetFullPath(root));
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        public static NewsServer Start(string root) => new NewsServer(root);

        async Task AcceptLoop()
        {
            while (!stop.IsCancellationRequested)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(stop.Token); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(client));
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    stream.ReadTimeout = 10000;
                    var reader = new StreamReader(stream, Encoding.ASCII, false, 1024, true);
                    string[] request = (reader.ReadLine() ?? "").Split(' ');
                    string host = null, line;
                    while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                        if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase))
                            host = line.Substring(5).Trim();
                    if (request.Length < 3 || (request[0] != "GET" && request[0] != "HEAD"))
                    { Reply(stream, "400 Bad Request", Text, Encoding.UTF8.GetBytes("Bad request\n"), true); return; }
                    string target = request[1];
                    if (Uri.TryCreate(target, UriKind.Absolute, out Uri uri) && uri.Scheme == "http")
                    { host = uri.Host; target = uri.AbsolutePath; }
                    string file = Map(host, target);
                    bool head = request[0] == "HEAD";
                    if (file == null || !File.Exists(file))
                        Reply(stream, "404 Not Found", Text, Encoding.UTF8.GetBytes("Not found\n"), !head);
                    else
                        Reply(stream, "200 OK", file.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ? "image/png" : Text,
                            File.ReadAllBytes(file), !head);
                }
                catch (Exception) { /* client went away or sent garbage: just close */ }
            }
        }

        // Maps host + path to <root>/<host>/<path>; null for anything that could leave the root.
        string Map(string host, string target)
        {
            if (string.IsNullOrEmpty(host) || host.Contains("..") || host.IndexOfAny(new[] { '/', '\\' }) >= 0) return null;
            int colon = host.LastIndexOf(':');
            if (colon > 0 && !host.EndsWith("]")) host = host.Substring(0, colon);
            host = host.ToLowerInvariant();
            int cut = target.IndexOfAny(new[] { '?', '#' });
            if (cut >= 0) target = target.Substring(0, cut);
            string path = Path.Combine(root, host);
            foreach (string raw in target.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                string seg = Uri.UnescapeDataString(raw);
                if (seg == "." || seg == ".." || seg.IndexOfAny(new[] { '/', '\\', '\0' }) >= 0) return null;
                path = Path.Combine(path, seg);
            }
            return Path.GetFullPath(path).StartsWith(root + Path.DirectorySeparatorChar) ? path : null;
        }

        static void Reply(Stream stream, string status, string type, byte[] body, bool sendBody)
        {
            string head = "HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length
                + "\r\nConnection: close\r\n\r\n";
            byte[] bytes = Encoding.ASCII.GetBytes(head);
            stream.Write(bytes, 0, bytes.Length);
            if (sendBody) stream.Write(body, 0, body.Length);
            stream.Flush();
        }

        public void Dispose() { stop.Cancel(); listener.Stop(); }
    }
}
