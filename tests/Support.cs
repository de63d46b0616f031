/*
 * Gives engine tests a common base and a loopback HTTP server. EngineTest resets the static engine
 * and SDK state and routes persistent data and the web base to a temp folder and loopback. It also
 * records log text and runs frames until a condition holds. LocalServer reads one request per
 * connection, records it, and writes the Handler's reply before closing. A test starts a
 * LocalServer and calls ServeFrom before the code under test sends anything.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using SDK_SPACE;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene with its own persistent data folder, and every http(s) request the code makes
/// goes to 127.0.0.1: to a LocalServer the test starts, or to a closed port.
/// </summary>
public abstract class EngineTest : IDisposable
{
    /// <summary>
    /// Both adding and reading take the lock, and readers get a copied array rather than the live
    /// list.
    /// </summary>
    readonly List<string> logs = new List<string>();
    /// <summary>
    /// Each test instance gets a fresh temp directory, which Dispose deletes recursively.
    /// </summary>
    protected readonly string dataDir = Directory.CreateTempSubdirectory().FullName;

    protected EngineTest()
    {
        Engine.Clear();
        Engine.frameTime = 1f / 30f;
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA", dataDir);
        Environment.SetEnvironmentVariable("UNITY_WWW_BASE", "http://127.0.0.1:9/");
        // These SDK members are static and outlive a test instance, so they are reset for each
        // test; with parallelization disabled, tests never share them at the same moment.
        SDK.OnAuthorize = null;
        SDK.OnLoginOutSuccess = null;
        SDK.OnLoginCancel = null;
        SDK.IsLoginSucceed = false;
        SDK.suid = "0";
        SDK.deviceInfo = null;
        SDK.serverId = "1";
        Application.logMessageReceived += OnLog;
    }

    public virtual void Dispose()
    {
        // Application.logMessageReceived is a static event, so a finished test that stayed
        // subscribed would go on collecting later tests' messages.
        Application.logMessageReceived -= OnLog;
        Engine.Clear();
        Directory.Delete(dataDir, true);
    }

    void OnLog(string text, string stackTrace, LogType type)
    {
        // Only the message text is kept; the stack trace and log type are dropped.
        lock (logs) logs.Add(text);
    }

    protected string[] Logs
    {
        get { lock (logs) return logs.ToArray(); }
    }

    protected bool Logged(string part)
    {
        return Logs.Any(l => l.Contains(part));
    }

    protected void ServeFrom(LocalServer server)
    {
        Environment.SetEnvironmentVariable("UNITY_WWW_BASE", server.BaseUrl);
    }

    // Replies take wall time, so the frames are spaced a little while waiting for them.
    protected static void RunUntil(Func<bool> condition, int seconds = 20)
    {
        // The condition is checked before any frame runs, so a condition that already holds
        // returns at once; otherwise it times out after 20 wall-clock seconds by default.
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!condition())
        {
            if (DateTime.Now > end) throw new TimeoutException();
            Engine.RunFrame();
            Thread.Sleep(1);
        }
    }

    protected static void RunFrames(int count)
    {
        // Runs exactly count frames with no waiting; with frameTime at 10, RunFrames(29) advances
        // engine time by 290 seconds.
        for (int i = 0; i < count; i++) Engine.RunFrame();
    }
}

/// <summary>
/// Target is the raw request target, including its still-escaped query string.
/// </summary>
public record Request(string Method, string Target, string Body);

/// <summary>
/// Headers holds extra raw header lines, each ending in CRLF, written after Connection: close.
/// </summary>
public record Reply(int Status, byte[] Body, string Headers = "")
{
    public static Reply Text(string text, string headers = "") => new Reply(200, Encoding.UTF8.GetBytes(text), headers);
}

/// <summary>
/// A small HTTP server on 127.0.0.1 that records each request and answers it with Handler.
/// </summary>
public sealed class LocalServer : IDisposable
{
    readonly TcpListener listener;
    readonly List<Request> requests = new List<Request>();
    public Func<Request, Reply> Handler = request => new Reply(404, new byte[0]);

    /// <summary>
    /// Port 0 lets the OS pick a free port, which BaseUrl then reads back from the listener.
    /// </summary>
    public LocalServer(int port = 0)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(Accept);
    }

    public string BaseUrl => "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";

    public Request[] Requests
    {
        get { lock (requests) return requests.ToArray(); }
    }

    async Task Accept()
    {
        while (true)
        {
            TcpClient client;
            // Once Dispose stops the listener, the pending accept throws and the loop ends.
            try { client = await listener.AcceptTcpClientAsync(); }
            catch (Exception) { return; }
            // Each connection is served on its own task, so a slow Handler does not hold up
            // further accepts.
            _ = Task.Run(() => Serve(client));
        }
    }

    void Serve(TcpClient client)
    {
        using (client)
        {
            NetworkStream stream = client.GetStream();
            List<byte> head = new List<byte>();
            // Reads byte by byte up to the blank line so that no body bytes are consumed; a
            // connection closed first is dropped without a record or a reply.
            while (head.Count < 4 || Encoding.ASCII.GetString(head.TakeLast(4).ToArray()) != "\r\n\r\n")
            {
                int b = stream.ReadByte();
                if (b < 0) return;
                head.Add((byte)b);
            }
            string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
            string[] first = lines[0].Split(' ');
            string length = lines.FirstOrDefault(l => l.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase));
            // Substring(15) skips the 15 characters of "Content-Length:", so "Content-Length: 12"
            // gives a 12-byte body; with no such header the body is empty.
            byte[] body = new byte[length == null ? 0 : int.Parse(length.Substring(15).Trim())];
            // Read can return fewer bytes than requested, so it loops until the body is full.
            for (int read = 0; read < body.Length;) read += stream.Read(body, read, body.Length - read);
            Request request = new Request(first[0], first[1], Encoding.UTF8.GetString(body));
            lock (requests) requests.Add(request);
            Reply reply = Handler(request);
            // Every status other than 200 gets the reason "Error", for example "HTTP/1.1 404
            // Error".
            string status = "HTTP/1.1 " + reply.Status + " " + (reply.Status == 200 ? "OK" : "Error") + "\r\n";
            byte[] header = Encoding.ASCII.GetBytes(status + "Content-Length: " + reply.Body.Length + "\r\nConnection: close\r\n" + reply.Headers + "\r\n");
            stream.Write(header);
            stream.Write(reply.Body);
        }
    }

    public void Dispose()
    {
        listener.Stop();
    }
}
