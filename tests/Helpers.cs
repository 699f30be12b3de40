/*
 * Shared test plumbing. Engine resets every static field of the launcher and engine assemblies so
 * each in-process test starts as a new run, then plays frames while driving the loader; Cdn serves
 * an in-memory table of files over HTTP on a free loopback port; GameFolder lays out a game folder
 * from the repository's StreamingAssets plus the test code bundle and runs the player on it as a
 * separate dotnet process, returning what it printed. Parallel runs are disabled because every
 * test relies on these process-wide statics.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/** One launcher run in this process: the launcher's and the engine's statics start anew. */
static class Engine
{
    public static readonly string root = findRoot(AppContext.BaseDirectory);

    /// <summary>
    /// Walks up from the test output folder to the first directory holding StreamingAssets; with
    /// none up to the filesystem root, GetDirectoryName returns null and Path.Combine throws.
    /// </summary>
    static string findRoot(string dir) => Directory.Exists(Path.Combine(dir, "StreamingAssets")) ? dir : findRoot(Path.GetDirectoryName(dir));

    public static unsafe void fresh()
    {
        foreach (Assembly a in new[] { typeof(CodeUpdateC).Assembly, typeof(GameObject).Assembly })
        {
            foreach (Type t in a.GetTypes())
            {
                // Static fields of an open generic type cannot be read or set, so such types are
                // skipped.
                if (t.ContainsGenericParameters) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Constants and readonly statics are kept; every other static becomes null, or
                    // its default for value types, before the initializer runs again.
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
                }
                // Re-runs the static constructor through its function pointer, so field
                // initializers such as GameObject.live give fresh values.
                if (t.TypeInitializer != null) ((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())();
            }
        }
        Application.dataPath = root;
    }

    /** Plays frames, checking loads as CodeUpdateC.Update does, until done or 5 seconds. */
    public static void play(Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        // The body runs before the first check, so play(() => true) plays exactly one frame.
        do
        {
            PlayerLoop.Frame();
            LoadManagerC.getInstance().check();
            Thread.Sleep(5);
        } while (!done() && clock.Elapsed.TotalSeconds < 5);
    }

    public static byte[] bundle(string entry, byte[] content)
    {
        MemoryStream data = new MemoryStream();
        using (ZipArchive zip = new ZipArchive(data, ZipArchiveMode.Create, true))
        {
            // Disposing the archive before ToArray writes its central directory; leaveOpen keeps
            // data usable.
            using (Stream s = zip.CreateEntry(entry).Open()) s.Write(content);
        }
        return data.ToArray();
    }
}

/** A CDN on 127.0.0.1 serving the files put in it; 404 for others. */
class Cdn : IDisposable
{
    public readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
    public readonly string host;
    private readonly HttpListener listener = new HttpListener();

    public Cdn()
    {
        // Port 0 asks the system for a free port, which is freed again for HttpListener to bind.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        host = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener.Prefixes.Add("http://" + host + "/");
        listener.Start();
        Task.Run(serve);
    }

    async Task serve()
    {
        while (true)
        {
            HttpListenerContext c;
            // Closing the listener in Dispose makes GetContextAsync throw, which ends this loop.
            try { c = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            files.TryGetValue(c.Request.Url.AbsolutePath, out byte[] body);
            c.Response.StatusCode = body == null ? 404 : 200;
            if (body != null) c.Response.OutputStream.Write(body);
            c.Response.Close();
        }
    }

    /// <summary>
    /// Paths in folder must start with a slash, as requests are matched by their absolute path
    /// without the query.
    /// </summary>
    public void serveCode(string folder, int version)
    {
        files[folder + "/version_android.txt"] = Encoding.UTF8.GetBytes("{\"dll\": " + version + "}");
        files[folder + "/message_protobuf.unity3d"] = GameFolder.code;
        files[folder + "/work.unity3d"] = GameFolder.code;
    }

    public void Dispose() => listener.Close();
}

/** A game folder as a Unity build lays it out, and the player run on it in a process of its own. */
class GameFolder
{
    /// <summary>
    /// One zip whose GameEnter.bytes entry holds the compiled GameEnter assembly, used for every
    /// code bundle, so whichever copy the launcher loads leads to GameEnter.
    /// </summary>
    public static readonly byte[] code = Engine.bundle("GameEnter.bytes", File.ReadAllBytes(typeof(GameEnter).Assembly.Location));
    public readonly string dir = Directory.CreateTempSubdirectory("launcher").FullName;
    public string data => dir + "/Game/Game_Data";
    public string streaming => data + "/StreamingAssets/hmlResources";
    public string saveRoot => dir + "/hmlResources";

    public GameFolder(string config)
    {
        string from = Path.Combine(Engine.root, "StreamingAssets");
        foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string to = data + "/StreamingAssets" + f.Substring(from.Length);
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        File.WriteAllBytes(streaming + "/message_protobuf.unity3d", code);
        File.WriteAllBytes(streaming + "/work.unity3d", code);
        Directory.CreateDirectory(dir + "/persistent");
        // Each test's JSON settings, such as cdn_server, go into config.json in the persistent
        // folder.
        File.WriteAllText(dir + "/persistent/config.json", config);
    }

    public string run(double seconds = 10)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
        foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), data, dir + "/persistent", seconds.ToString() })
        {
            start.ArgumentList.Add(arg);
        }
        using Process player = Process.Start(start);
        // Reading all output before WaitForExit keeps the child from blocking on a full output
        // pipe.
        string output = player.StandardOutput.ReadToEnd();
        player.WaitForExit();
        return output;
    }
}
