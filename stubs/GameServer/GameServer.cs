// Plain stand-in for the game's server and its user centre (the real server is not rebuilt).
// Listens on 127.0.0.1, reads the action from the last part of the path ("/game/arena!getInfo"
// gives "arena!getInfo") and answers with the envelope NetManager.CallServer reads:
//   {"state":"done","errCount":0,"errmsg":"","body":<data/arena.getInfo.json>}
// A file that holds an object of exactly two keys, {"body":...,"update":{...}}, gives the envelope's
// "update" beside the body: the player's changed data that NetManager.ApplyUpdate reads ("user",
// "cards", "delCards", "items", "delEquips", "tasks").
// An action with no file gets the error answer. "$SERVER" in a file becomes this listener's address,
// "$HOST" its host and "$PORT" (quoted) its port as a number.
// Stateless. Payment actions answer unpaid; only a caller holding the instance may set PaymentsPaid.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Text.Json;

public class GameServer
{
    static readonly string[] PaymentActions = { "pay!order", "pay!check", "pay!checkQQ", "pay!checkApp", "pay!testPay" };

    readonly HttpListener listener = new HttpListener();
    readonly string dataFolder;

    public string Address { get; }

    /// <summary>Only a test's own call sets this; no setting or command line does.</summary>
    public bool PaymentsPaid { get; set; }

    public GameServer(int port, string dataFolder)
    {
        this.dataFolder = dataFolder;
        Address = "http://127.0.0.1:" + port;
        listener.Prefixes.Add(Address + "/");
    }

    public void Start()
    {
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Close();
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            string action = Action(context.Request.Url.AbsolutePath);
            byte[] answer = Encoding.UTF8.GetBytes(Answer(action));
            Console.WriteLine("GameServer: " + action);
            try
            {
                context.Response.ContentType = "application/json; charset=UTF-8";
                context.Response.ContentLength64 = answer.Length;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
            catch (Exception) { }
        }
    }

    static string Action(string path)
    {
        return path.Substring(path.LastIndexOf('/') + 1);
    }

    public string Answer(string action)
    {
        if (Array.IndexOf(PaymentActions, action) >= 0 && !PaymentsPaid)
        {
            return Error("unpaid");
        }
        string file = Path.Combine(dataFolder, action.Replace('!', '.') + ".json");
        if (action.Length == 0 || action.Contains("..") || !File.Exists(file))
        {
            return Error("no answer for " + action);
        }
        string port = Address.Substring(Address.LastIndexOf(':') + 1);
        string body = File.ReadAllText(file).Replace("$SERVER", Address).Replace("\"$PORT\"", port).Replace("$HOST", "127.0.0.1");
        string update = string.Empty;
        using (JsonDocument doc = JsonDocument.Parse(body))
        {
            JsonElement root = doc.RootElement;
            if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("update", out JsonElement changes)
                && root.TryGetProperty("body", out JsonElement inner) && root.EnumerateObject().Count() == 2)
            {
                body = inner.GetRawText();
                update = ",\"update\":" + changes.GetRawText();
            }
        }
        return "{\"state\":\"done\",\"errCount\":0,\"errmsg\":\"\",\"body\":" + body + update + "}";
    }

    static string Error(string message)
    {
        return "{\"state\":\"error\",\"errCount\":1,\"errmsg\":" + JsonSerializer.Serialize(message) + "}";
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        string folder = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data");
        GameServer server = new GameServer(port, folder);
        server.Start();
        Console.WriteLine("GameServer: listening on " + server.Address + ", answers from " + folder);
        Thread.Sleep(Timeout.Infinite);
    }
}
