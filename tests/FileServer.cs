using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LiveDownloadYoutube.Tests
{
    /// <summary>
    /// Serves the files of a folder on 127.0.0.1; a missing file answers 404.
    /// </summary>
    public sealed class FileServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public string Url { get; } = "http://127.0.0.1:" + FreePort() + "/";

        public FileServer(string root)
        {
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context = await listener.GetContextAsync();
                    string path = Path.Combine(root, context.Request.Url.AbsolutePath.TrimStart('/'));
                    try
                    {
                        byte[] body = File.ReadAllBytes(path);
                        await context.Response.OutputStream.WriteAsync(body);
                    }
                    catch (IOException)
                    {
                        context.Response.StatusCode = 404;
                    }
                    context.Response.Close();
                }
            });
        }

        public static int FreePort()
        {
            TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            int port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            return port;
        }

        public static string TempDir()
        {
            return Directory.CreateTempSubdirectory("ldy").FullName;
        }

        public static Process Ffmpeg(string args)
        {
            return Process.Start(new ProcessStartInfo("ffmpeg", "-hide_banner -loglevel error -y " + args) { RedirectStandardInput = true });
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
