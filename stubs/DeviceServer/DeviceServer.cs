// Device stand-in for the network path: no printer is rebuilt. It serves one folder of device documents
// on http://127.0.0.1:8080/, the port that JCL uses: GET returns a document or 404, PUT stores it.
// Start: dotnet run --project stubs/DeviceServer -- FOLDER
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Com.HP.HPXML.DeviceStandIn
{
    public static class DeviceServer
    {
        public static HttpListener Start(string folder)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:8080/");
            listener.Start();
            new Thread(() => Serve(listener, folder)) { IsBackground = true }.Start();
            return listener;
        }

        private static void Serve(HttpListener listener, string folder)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
                {
                    return;
                }

                string path = Path.Combine(folder, Path.GetFileName(context.Request.Url.AbsolutePath));
                try
                {
                    if ("PUT" == context.Request.HttpMethod)
                    {
                        using (FileStream document = File.Create(path))
                        {
                            context.Request.InputStream.CopyTo(document);
                        }
                    }
                    else if (File.Exists(path))
                    {
                        context.Response.OutputStream.Write(File.ReadAllBytes(path));
                    }
                    else
                    {
                        context.Response.StatusCode = 404;
                    }
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        public static void Main(string[] args)
        {
            Start(args[0]);
            Console.WriteLine("Device stand-in serving " + args[0] + " at http://127.0.0.1:8080/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
