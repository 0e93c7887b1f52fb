using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using JellyfinRPC;
using Newtonsoft.Json.Linq;
using Xunit;

// The tests share ConfigManager's static config, so they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Sets appdata to a fresh folder before ConfigManager loads, and runs the Jellyfin stand-in of
/// stubs/jellyfin on a free loopback port with a data file of the tests' own.
/// </summary>
static class Stand
{
    public static readonly string Url;
    public static readonly JObject Sample;
    public static readonly string UserId;
    static readonly string dataFile;

    static Stand()
    {
        var root = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(root, "stubs"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
        var appdata = NewFolder();
        Environment.SetEnvironmentVariable("appdata", appdata);
        FileChecker.FolderCheck();
        FileChecker.FileCheck();

        Sample = JObject.Parse(File.ReadAllText(Path.Combine(root, "stubs/jellyfin/data.json")));
        UserId = (string)Sample["Users"][0]["Id"];
        dataFile = Path.Combine(appdata, "data.json");
        File.WriteAllText(dataFile, Sample.ToString());
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Url = "http://127.0.0.1:" + port;
        var server = Process.Start(new ProcessStartInfo("python3", $"\"{root}/stubs/jellyfin/server.py\" {port} \"{dataFile}\"") { UseShellExecute = false });
        AppDomain.CurrentDomain.DomainUnload += (s, e) => server.Kill();
        AppDomain.CurrentDomain.ProcessExit += (s, e) => server.Kill();
        for (var tries = 0; ; tries++)
        {
            try { new TcpClient("127.0.0.1", port).Close(); break; }
            catch (SocketException) when (tries < 100) { Thread.Sleep(100); }
        }
    }

    public static string NewFolder()
    {
        return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
    }

    /// <summary>The sample's server and user in the config, no token, and the sample playing.</summary>
    public static void Reset()
    {
        ConfigManager.SetEntry("ServerURL", Url);
        ConfigManager.SetEntry("APIKey", (string)Sample["ApiKeys"][0]);
        ConfigManager.SetEntry("UserID", UserId);
        ConfigManager.SetEntry("DiscordClientID", "1");
        ConfigManager.SetEntry("DeviceID", "test-device");
        ConfigManager.SetEntry("JellyfinToken", "");
        Play(Sample["Sessions"].ToArray());
    }

    public static void Play(params JToken[] sessions)
    {
        var data = (JObject)Sample.DeepClone();
        data["Sessions"] = new JArray(sessions);
        File.WriteAllText(dataFile, data.ToString());
    }

    /// <summary>A pass of the presence loop, as the program makes it.</summary>
    public static Discord.Activity Pass(Discord.Discord discord = null)
    {
        discord = discord ?? new Discord.Discord(DiscordRPC.discordAppID, Discord.CreateFlags.NoRequireDiscord);
        DiscordRPC.UpdateActivity(discord);
        discord.RunCallbacks();
        return discord.GetActivityManager().Activity;
    }

    /// <summary>Runs the settings window on a thread of its own, as Application.Run does.</summary>
    public static ConfigForm OpenWindow()
    {
        ConfigForm form = null;
        var shown = new ManualResetEventSlim();
        var thread = new Thread(() => { form = new ConfigForm(); form.Shown += (s, e) => shown.Set(); Application.Run(form); });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        Assert.True(shown.Wait(30000));
        return form;
    }

    public static T On<T>(ConfigForm form, Func<T> action)
    {
        return (T)form.Invoke(action);
    }
}
