// Stands in for the game's servers (status/login HTTP, CDN, lobby and game-room WebSockets): it plays a scenario file.
//
// dotnet run --project stubs/GameServer -- [--port 8080] [--scenario FILE]   (default: scenario.json beside the program)
// Listens on 127.0.0.1 only: HTTP and CDN on port, the lobby socket on port+1, the game-room socket on port+2.
//
// Scenario (JSON; comments allowed):
// { "cdn":   { "folder": "cdn", "files": { "NAME": {json} } }  GET /NAME: the files' JSON as is, else NAME from folder
//                                                               (beside the scenario file), else 404
//   "http":  { "CheckStatus": [entry, ...], "LogIn": [...] }     POST /NAME; bodies Base64Hepler-wrapped both ways
//   "lobby": { "TYPE": [entry, ...], "OnConnect": [...] }        TYPE: a LobbyProtocolType name
//   "game":  { "TYPE": [entry, ...], "OnConnect": [...] } }      TYPE: a GameRoomProtocolType name
// Each time NAME/TYPE comes in it takes the next entry of its list; the last one repeats. OnConnect: when a socket opens.
// entry: { "type": "Response_X", "reply": {body}, "push": [ { "type": "Notice_Y", "body": {body}, "delay": ms }, ... ] }
// A Request_X is answered with Response_X unless "type" names another (an error frame: "type": "ErrorResponse",
// "reply": {"rt":N,"reqn":...,"emsg":"..."}); a Reply_X / Ack_X only when its entry has "type" or "reply".
// A body left out is {"rt":0}. A socket sends in order: the reply, then the pushes, each after its delay.
// In bodies ${host}, ${lobby} and ${game} become 127.0.0.1:port, 127.0.0.1:port+1 and 127.0.0.1:port+2.
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using DLL_Common.Protocol;
using DLL_Common.Protocol.GameRoom;
using DLL_Common.Protocol.Lobby;

int port = 8080;
string file = Path.Combine(AppContext.BaseDirectory, "scenario.json");
for (int i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--port") port = int.Parse(args[i + 1]);
    if (args[i] == "--scenario") file = Path.GetFullPath(args[i + 1]);
}

ScenarioServer.Start(port, file).WaitForShutdown();

public static class ScenarioServer
{
    /// <summary>Starts serving the scenario file on 127.0.0.1 (port, port+1, port+2) and returns the running server.</summary>
    public static WebApplication Start(int port, string file)
    {
        var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        JsonElement scenario = JsonDocument.Parse(File.ReadAllText(file), options).RootElement;
        var used = new Dictionary<string, int>();
        var tokens = new Dictionary<string, string> { ["${host}"] = $"127.0.0.1:{port}", ["${lobby}"] = $"127.0.0.1:{port + 1}", ["${game}"] = $"127.0.0.1:{port + 2}" };

        JsonElement? Get(JsonElement? e, string key) => e?.ValueKind == JsonValueKind.Object && e.Value.TryGetProperty(key, out var v) ? v : null;

        JsonElement? Next(string channel, string name)
        {
            JsonElement? list = Get(Get(scenario, channel), name);
            if (list?.ValueKind != JsonValueKind.Array || list.Value.GetArrayLength() == 0) return null;
            int n;
            lock (used)
            {
                n = used.GetValueOrDefault(channel + "/" + name);
                used[channel + "/" + name] = n + 1;
            }
            return list.Value[Math.Min(n, list.Value.GetArrayLength() - 1)];
        }

        string Body(JsonElement? body)
        {
            string json = body?.GetRawText() ?? "{\"rt\":0}";
            foreach (var t in tokens) json = json.Replace(t.Key, t.Value);
            return json;
        }

        Type Protocol(string channel) => channel == "lobby" ? typeof(LobbyProtocolType) : typeof(GameRoomProtocolType);

        void Log(string channel, string way, string name, int size) => Console.WriteLine($"{channel} {way} {name} ({size} bytes)");

        async Task Socket(string channel, WebSocket ws)
        {
            Console.WriteLine($"{channel} open");
            Task tail = Task.CompletedTask;
            int packet = 0;

            async Task Send(Task before, int delay, string type, string json)
            {
                await before;
                await Task.Delay(delay);
                try
                {
                    byte[] body = Encoding.UTF8.GetBytes(Base64Hepler.Encoding(json));
                    byte[] data = new byte[8 + body.Length];
                    BitConverter.GetBytes(++packet).CopyTo(data, 0);
                    BitConverter.GetBytes(Convert.ToInt32(Enum.Parse(Protocol(channel), type))).CopyTo(data, 4);
                    body.CopyTo(data, 8);
                    await ws.SendAsync(data, WebSocketMessageType.Binary, true, default);
                    Log(channel, "->", type, data.Length);
                }
                catch (Exception e)
                {
                    Console.WriteLine($"{channel} -> {type} not sent: {e.Message}");
                }
            }

            void Play(string reply, JsonElement? entry)
            {
                if (reply != null) tail = Send(tail, 0, reply, Body(Get(entry, "reply")));
                if (Get(entry, "push") is { ValueKind: JsonValueKind.Array } pushes)
                    foreach (var p in pushes.EnumerateArray())
                        tail = Send(tail, Get(p, "delay")?.GetInt32() ?? 0, Get(p, "type")?.GetString(), Body(Get(p, "body")));
            }

            Play(null, Next(channel, "OnConnect"));
            var buffer = new byte[1 << 16];
            var frame = new MemoryStream();
            try
            {
                while (true)
                {
                    var r = await ws.ReceiveAsync(buffer, default);
                    if (r.MessageType == WebSocketMessageType.Close) break;
                    frame.Write(buffer, 0, r.Count);
                    if (!r.EndOfMessage) continue;
                    byte[] data = frame.ToArray();
                    frame.SetLength(0);
                    int number = BitConverter.ToInt32(data, 4);
                    string name = Enum.GetName(Protocol(channel), number) ?? number.ToString();
                    Log(channel, "<-", name, data.Length);
                    var entry = Next(channel, name);
                    string response = "Response_" + name.Substring(name.IndexOf('_') + 1);
                    bool answer = name.StartsWith("Request_") || Get(entry, "reply") != null;
                    Play(Get(entry, "type")?.GetString() ?? (answer && Enum.IsDefined(Protocol(channel), response) ? response : null), entry);
                }
                await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, default);
            }
            catch (WebSocketException) { }
            Console.WriteLine($"{channel} closed");
        }

        var builder = WebApplication.CreateBuilder();
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.ConfigureKestrel(k =>
        {
            for (int i = 0; i < 3; i++) k.Listen(IPAddress.Loopback, port + i);
        });
        var app = builder.Build();
        app.UseWebSockets();
        app.Run(async ctx =>
        {
            int local = ctx.Connection.LocalPort;
            string name = ctx.Request.Path.Value.TrimStart('/');
            if (local != port)
            {
                if (ctx.WebSockets.IsWebSocketRequest)
                    await Socket(local == port + 1 ? "lobby" : "game", await ctx.WebSockets.AcceptWebSocketAsync());
                else
                    ctx.Response.StatusCode = 400;
            }
            else if (HttpMethods.IsPost(ctx.Request.Method))
            {
                string text = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
                Log("http", "<-", name, text.Length);
                string reply = Base64Hepler.Encoding(Body(Get(Next("http", name), "reply")));
                ctx.Response.ContentType = "application/json";
                await ctx.Response.WriteAsync(reply);
                Log("http", "->", name, reply.Length);
            }
            else
            {
                JsonElement? cdn = Get(scenario, "cdn");
                string path = Path.Combine(Path.GetDirectoryName(file), Get(cdn, "folder")?.GetString() ?? "cdn", name);
                byte[] data = Get(Get(cdn, "files"), name) is JsonElement listed ? Encoding.UTF8.GetBytes(Body(listed))
                    : File.Exists(path) ? File.ReadAllBytes(path) : null;
                if (data == null)
                {
                    ctx.Response.StatusCode = 404;
                    Console.WriteLine($"cdn -> {name} not found");
                    return;
                }
                await ctx.Response.Body.WriteAsync(data);
                Log("cdn", "->", name, data.Length);
            }
        });
        Console.WriteLine($"game server stand-in on 127.0.0.1: http {port}, lobby {port + 1}, game {port + 2}; scenario {file}");
        app.StartAsync().Wait();
        return app;
    }
}
