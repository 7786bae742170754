// Stand-in for the outside link-shortening service: a tiny local HTTP server.
// POST any path with a message body -> 200 "http://127.0.0.1:PORT/ID".
// GET /ID -> 200 with the stored message, or 404; GET / -> 200 "ok".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

public static class Program
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        string prefix = "http://127.0.0.1:" + port + "/";
        Dictionary<string, string> messages = new Dictionary<string, string>();
        int next = 0;
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine("Shortener listening on " + prefix);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            try
            {
                HttpListenerRequest request = context.Request;
                string path = request.Url.AbsolutePath.Trim('/');
                int status = 200;
                string body;
                if (request.HttpMethod == "POST")
                {
                    using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    {
                        string id = (++next).ToString("x") + Guid.NewGuid().ToString("N").Substring(0, 4);
                        messages[id] = reader.ReadToEnd();
                        body = prefix + id;
                    }
                }
                else if (path == "")
                {
                    body = "ok";
                }
                else if (!messages.TryGetValue(path, out body))
                {
                    status = 404;
                    body = "not found";
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Request failed: " + e.Message);
                try
                {
                    context.Response.Abort();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
