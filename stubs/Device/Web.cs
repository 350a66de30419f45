// Stand-in for the phone's network: a local web on 127.0.0.1 that the phone sends all HTTP to as
// its proxy. It serves the files of a folder by host and path (folder/HOST/PATH); HTTPS (CONNECT)
// and missing files get 404, and nothing leaves this machine.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Stubs.Device
{
    static class Web
    {
        /// <summary>Starts serving folder; returns the web's address.</summary>
        public static Uri Start(string folder)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    var client = await listener.AcceptTcpClientAsync();
                    _ = Task.Run(() => Serve(client, folder));
                }
            });
            return new Uri("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        }

        static void Serve(TcpClient client, string folder)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                // A proxy's request line names the whole URL: "GET http://HOST/PATH HTTP/1.1".
                var request = reader.ReadLine()?.Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }
                byte[] body = null;
                if (request?.Length == 3 && request[0] == "GET" && Uri.TryCreate(request[1], UriKind.Absolute, out var url) && url.Scheme == "http")
                {
                    var file = Path.Combine(folder, url.Host, Uri.UnescapeDataString(url.AbsolutePath.TrimStart('/')));
                    if (File.Exists(file))
                        body = File.ReadAllBytes(file);
                }
                var head = body == null ? "HTTP/1.1 404 Not Found\r\nContent-Length: 0" : "HTTP/1.1 200 OK\r\nContent-Length: " + body.Length;
                stream.Write(Encoding.ASCII.GetBytes(head + "\r\nConnection: close\r\n\r\n"));
                if (body != null)
                    stream.Write(body);
            }
        }
    }
}
