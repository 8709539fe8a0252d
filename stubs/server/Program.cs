// Stand-in for the licence server (appstore.example/junior/*.php: it always refuses) and the
// bundle server (.../android/<id> answers <bundles folder>/<id>.zip). Loopback only.
// Settings: port = first argument or STANDIN_PORT (8080); STANDIN_BUNDLES (bundles/ beside the program).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

class Program
{
    static readonly string[] Licence = { "active-require.php", "check-actived.php", "active.php", "update-info.php", "deactive.php" };

    static void Main(string[] args)
    {
        string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("STANDIN_PORT") ?? "8080";
        string bundles = Environment.GetEnvironmentVariable("STANDIN_BUNDLES") ?? Path.Combine(AppContext.BaseDirectory, "bundles");
        string prefix = "http://127.0.0.1:" + port + "/";
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine("listening on " + prefix + " (bundles: " + bundles + ")");
        while (true)
        {
            HttpListenerContext c = listener.GetContext();
            try { Answer(c, bundles); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
            c.Response.Close();
        }
    }

    static void Answer(HttpListenerContext c, string bundles)
    {
        string[] seg = c.Request.Url.AbsolutePath.Trim('/').Split('/');
        int n = seg.Length;
        if (n == 2 && seg[0] == "junior" && Array.IndexOf(Licence, seg[1]) >= 0)
        {
            string body = new StreamReader(c.Request.InputStream, c.Request.ContentEncoding).ReadToEnd();
            List<string> fields = new List<string>();
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=', 2);
                fields.Add(WebUtility.UrlDecode(kv[0]) + "=" + (kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : ""));
            }
            Console.WriteLine(seg[1] + " " + string.Join(" ", fields) + " -> refused");
            Send(c, 200, "application/json", Encoding.UTF8.GetBytes("{\"code\":0,\"msg\":\"not activated (stand-in server)\"}"));
        }
        else if (n >= 2 && seg[n - 2] == "android" && seg[n - 1] == Path.GetFileName(seg[n - 1]))
        {
            string file = Path.Combine(bundles, seg[n - 1] + ".zip");
            bool found = File.Exists(file);
            Console.WriteLine("bundle " + seg[n - 1] + (found ? " -> " + file : " -> 404, no " + file));
            if (found) Send(c, 200, "application/zip", File.ReadAllBytes(file));
            else Send(c, 404, "text/plain", Encoding.UTF8.GetBytes("no bundle"));
        }
        else
        {
            Console.WriteLine(c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath + " -> 404");
            Send(c, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
        }
    }

    static void Send(HttpListenerContext c, int status, string type, byte[] data)
    {
        c.Response.StatusCode = status;
        c.Response.ContentType = type;
        c.Response.ContentLength64 = data.Length;
        c.Response.OutputStream.Write(data, 0, data.Length);
    }
}
