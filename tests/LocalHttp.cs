/*
 * Runs an HTTP server on a background thread that handles one connection at a time, on a loopback
 * port the system picks because port 0 is requested. Each connection gets a single read of at most
 * 8192 bytes, recorded under a lock for Received, then a reply with the body ok that closes the
 * connection. Dispose stops the listener; the blocked accept then throws and the empty catch ends
 * the thread.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// An HTTP server on loopback that records each request and answers 404 for paths holding
    /// "/missing", 200 otherwise.
    /// </summary>
    public sealed class LocalHttp : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly StringBuilder received = new StringBuilder();

        public LocalHttp()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url { get { return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public string Received
        {
            get { lock (received) return received.ToString(); }
        }

        void Serve()
        {
            try
            {
                while (true)
                {
                    using (var client = listener.AcceptTcpClient())
                    {
                        var stream = client.GetStream();
                        var buffer = new byte[8192];
                        // The pause lets the client finish sending before the one Read.
                        Thread.Sleep(100);
                        string request = Encoding.UTF8.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
                        lock (received) received.Append(request).Append('\n');
                        // Only the request line is checked for /missing.
                        string status = request.Split('\n')[0].Contains("/missing") ? "404 Not Found" : "200 OK";
                        var reply = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
                        stream.Write(reply, 0, reply.Length);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
