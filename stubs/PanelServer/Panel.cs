// A small replacement for the IPTV panel (not the real panel), written from what the player reads:
// player_api.php (login and lists), xmltv.php (the guide) and /icons/<name>.png, served on
// localhost from the catalogue in catalogue.json. Every answer is computed from the catalogue.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using StbImageWriteSharp;

namespace PanelServer
{
    /// <summary>
    /// Serves the catalogue over HTTP on localhost from a background thread, where each request is
    /// matched by path and the account is looked up from the username and password query values. A
    /// call to player_api.php without an action is a login that answers 200 with auth 0 for an
    /// unknown account, or with the account's fields plus auth 1. Calls with an action, and the
    /// guide, need a known account and get 401 otherwise, while unknown actions get 400. Lists can
    /// be filtered by category_id and turn icon names into /icons/ links, and every such PNG
    /// request gets the same blank white 64×64 image. Guide times are minutes counted from the
    /// current whole minute, and a port of 0 picks a free port.
    /// </summary>
    public sealed class Panel : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly JsonObject catalogue;
        public int Port { get; }

        public Panel(int port, string cataloguePath = null)
        {
            Port = port == 0 ? FreePort() : port;
            catalogue = JsonNode.Parse(File.ReadAllText(cataloguePath ?? Path.Combine(AppContext.BaseDirectory, "catalogue.json"))).AsObject();
            listener.Prefixes.Add("http://localhost:" + Port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url => "http://localhost:" + Port;

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public static void Main(string[] args)
        {
            int i = Array.IndexOf(args, "--port");
            using var panel = new Panel(i >= 0 ? int.Parse(args[i + 1]) : 8080);
            Console.WriteLine("IPTV panel replacement on " + panel.Url + " (Ctrl+C to stop)");
            Thread.Sleep(Timeout.Infinite);
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(context); }
                catch (Exception e) { Send(context, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); }
            }
        }

        static void Send(HttpListenerContext context, int status, string type, byte[] body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = type;
            context.Response.OutputStream.Write(body);
            context.Response.Close();
        }

        void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            string path = request.Url.AbsolutePath;
            if (path.StartsWith("/icons/") && path.EndsWith(".png"))
            {
                Send(context, 200, "image/png", BlankPng());
                return;
            }
            JsonObject account = Account(request.QueryString["username"], request.QueryString["password"]);
            if (path == "/player_api.php")
            {
                string action = request.QueryString["action"];
                if (action == null)
                {
                    Json(context, 200, Login(account));
                }
                else if (account == null)
                {
                    Json(context, 401, new JsonObject { ["user_info"] = new JsonObject { ["auth"] = 0 } });
                }
                else
                {
                    var answer = Action(action, request.QueryString);
                    Json(context, answer == null ? 400 : 200, answer ?? new JsonObject { ["error"] = "unknown action" });
                }
            }
            else if (path == "/xmltv.php" && account != null)
            {
                Send(context, 200, "application/xml", Encoding.UTF8.GetBytes(Guide()));
            }
            else
            {
                Send(context, account == null && path == "/xmltv.php" ? 401 : 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
            }
        }

        static void Json(HttpListenerContext context, int status, JsonNode answer) =>
            Send(context, status, "application/json", Encoding.UTF8.GetBytes(answer.ToJsonString()));

        JsonObject Account(string username, string password) =>
            catalogue["accounts"].AsArray().Select(a => a.AsObject())
                .FirstOrDefault(a => (string)a["username"] == username && (string)a["password"] == password);

        JsonObject Login(JsonObject account)
        {
            if (account == null) return new JsonObject { ["user_info"] = new JsonObject { ["auth"] = 0 } };
            var info = (JsonObject)account.DeepClone();
            info["auth"] = 1;
            return new JsonObject
            {
                ["user_info"] = info,
                ["server_info"] = new JsonObject { ["url"] = "localhost", ["port"] = Port.ToString(), ["server_protocol"] = "http" },
            };
        }

        JsonArray Items(string list, string categoryId)
        {
            var items = catalogue[list].AsArray().Select(i => i.DeepClone().AsObject())
                .Where(i => categoryId == null || (string)i["category_id"] == categoryId).ToList();
            foreach (var item in items)
            {
                if (item["icon"] is JsonNode icon)
                {
                    item.Remove("icon");
                    item["stream_icon"] = Url + "/icons/" + (string)icon + ".png";
                }
                item.Remove("seasons");
            }
            return new JsonArray(items.ToArray<JsonNode>());
        }

        JsonNode Action(string action, System.Collections.Specialized.NameValueCollection query)
        {
            string category = query["category_id"];
            switch (action)
            {
                case "get_live_categories": return catalogue["live_categories"].DeepClone();
                case "get_vod_categories": return catalogue["vod_categories"].DeepClone();
                case "get_series_categories": return catalogue["series_categories"].DeepClone();
                case "get_live_streams": return Items("live_streams", category);
                case "get_vod_streams": return Items("vod_streams", category);
                case "get_series": return Items("series", category);
                case "get_vod_info":
                    var movie = catalogue["vod_streams"].AsArray().FirstOrDefault(m => m["stream_id"].ToString() == query["vod_id"]);
                    if (movie == null) return new JsonArray();
                    return new JsonObject
                    {
                        ["info"] = new JsonObject { ["name"] = (string)movie["name"], ["plot"] = (string)movie["plot"] },
                        ["movie_data"] = new JsonObject { ["stream_id"] = (int)movie["stream_id"], ["name"] = (string)movie["name"], ["container_extension"] = (string)movie["container_extension"] },
                    };
                case "get_series_info":
                    var series = catalogue["series"].AsArray().FirstOrDefault(s => s["series_id"].ToString() == query["series_id"]);
                    if (series == null) return new JsonArray();
                    return new JsonObject
                    {
                        ["info"] = new JsonObject { ["name"] = (string)series["name"], ["plot"] = (string)series["plot"] },
                        ["episodes"] = series["seasons"].DeepClone(),
                    };
                default: return null;
            }
        }

        /// <summary>XMLTV with each entry's times computed from now and its minutes in the catalogue.</summary>
        string Guide()
        {
            DateTime now = DateTime.UtcNow;
            now = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0, DateTimeKind.Utc);
            var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<tv>\n");
            foreach (var entry in catalogue["guide"].AsArray())
            {
                string Stamp(string field) => now.AddMinutes((int)entry[field]).ToString("yyyyMMddHHmmss") + " +0000";
                xml.Append("  <programme start=\"").Append(Stamp("from")).Append("\" stop=\"").Append(Stamp("to"))
                   .Append("\" channel=\"").Append(SecurityElement.Escape((string)entry["channel"])).Append("\">\n")
                   .Append("    <title>").Append(SecurityElement.Escape((string)entry["title"])).Append("</title>\n")
                   .Append("    <desc>").Append(SecurityElement.Escape((string)entry["desc"])).Append("</desc>\n")
                   .Append("  </programme>\n");
            }
            return xml.Append("</tv>\n").ToString();
        }

        static byte[] BlankPng()
        {
            var pixels = Enumerable.Repeat((byte)255, 64 * 64 * 4).ToArray();
            using var stream = new MemoryStream();
            new ImageWriter().WritePng(pixels, 64, 64, ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }

        public void Dispose()
        {
            listener.Stop();
            listener.Close();
        }
    }
}
