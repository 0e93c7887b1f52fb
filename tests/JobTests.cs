/*
 * End-to-end checks: a real start of the built program, the settings window driven on its own STA
 * thread, one presence pass against the server Stand runs, and both log-ins. Window reads and
 * clicks go through Invoke because the controls belong to the window's thread.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using JellyfinRPC;
using Xunit;

public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from Stand's reset config
    /// and sample sessions.
    /// </summary>
    public JobTests()
    {
        Stand.Reset();
    }

    [Fact]
    public void StartWritesTheDefaultConfigWithADeviceIdAndKeepsTheWindowOpen()
    {
        var appdata = Stand.NewFolder();
        var config = Path.Combine(appdata, "JellyfinRPC", "Config.txt");
        var start = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JellyfinRPC.exe")) { UseShellExecute = false };
        start.EnvironmentVariables["appdata"] = appdata;
        using (var program = Process.Start(start))
        {
            // Polls every 100 ms, at most 300 times or about 30 seconds, until the DeviceID line
            // is written; the extra 2 seconds then show that the open window keeps the process
            // alive.
            for (var i = 0; i < 300 && !(File.Exists(config) && File.ReadAllText(config).Contains("DeviceID=")); i++) Thread.Sleep(100);
            Thread.Sleep(2000);
            Assert.False(program.HasExited);
            program.Kill();
        }
        // Read after the kill: a header, four empty fields, then a generated DeviceID on the sixth
        // line.
        var lines = File.ReadAllLines(config);
        Assert.Equal(new[] { "**JellyfinDiscordRPC Config**", "ServerURL=", "APIKey=", "UserID=", "DiscordClientID=" }, lines.Take(5));
        Assert.Matches("^DeviceID=.+$", lines[5]);
    }

    [Fact]
    public void SettingsWindowShowsAndSavesTheFourFields()
    {
        var form = Stand.OpenWindow();
        // Read before any edit, so it shows what loading put in the box.
        var shown = Stand.On(form, () => form.Controls["textBox3"].Text);
        form.Invoke(new Action(() =>
        {
            form.Controls["textBox1"].Text = "http://media.local:8096";
            form.Controls["textBox4"].Text = "42";
            ((Button)form.Controls["button1"]).PerformClick();
            form.Close();
        }));
        Assert.Equal(Stand.UserId, shown);
        Assert.Equal("http://media.local:8096", ConfigManager.GetEntry("ServerURL"));
        // Reads the file itself, not just ConfigManager's memory, to prove Save wrote through to
        // disk.
        var file = File.ReadAllLines(Path.Combine(Environment.GetEnvironmentVariable("appdata"), "JellyfinRPC", "Config.txt"));
        Assert.Equal("**JellyfinDiscordRPC Config**", file[0]);
        Assert.Contains("DiscordClientID=42", file);
        Assert.Contains("UserID=" + Stand.UserId, file);
    }

    [Fact]
    public void PresenceOfAnEpisodeStartsAtThePositionPlayedAndEndsWhenItIsOver()
    {
        var activity = Stand.Pass();
        var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        Assert.Equal("Watching Northern Lights - The Long Night", activity.Details);
        Assert.Equal("Season 2, Episode 5", activity.State);
        Assert.Equal("jellyfin_logo", activity.Assets.LargeImage);
        Assert.Equal("Jellyfin", activity.Assets.LargeText);
        // The sample has played 720 of 2640 seconds.
        Assert.InRange(activity.Timestamps.Start, now - 725, now - 715);
        // End is now + (2640 − 720) = now + 1920; the ±5 s bands allow for time passing between
        // the pass and reading now.
        Assert.InRange(activity.Timestamps.End, now + 1915, now + 1925);
    }

    [Fact]
    public async Task PasswordLogInStoresATokenThatThePresenceThenReadsWith()
    {
        await JellyfinAPI.GetTokenFromUsernameAndPassword("sam", "popcorn");
        Assert.NotEqual("", ConfigManager.GetEntry("JellyfinToken"));
        // With the API key cleared, the following pass can only reach the server with the stored
        // token.
        ConfigManager.SetEntry("APIKey", "");
        Assert.Equal("Season 2, Episode 5", Stand.Pass().State);
    }

    [Fact]
    public async Task QuickConnectStoresTheTokenOnceTheCodeIsConfirmed()
    {
        var form = Stand.OpenWindow();
        Func<string> label9 = () => Stand.On(form, () => form.label9.Text);
        form.Invoke(new Action(((Button)form.Controls["button3"]).PerformClick));
        // Waits up to 10 seconds for label9 to hold only digits, the code the server handed out.
        for (var i = 0; i < 100 && !Regex.IsMatch(label9(), "^[0-9]+$"); i++) Thread.Sleep(100);
        using (var http = new HttpClient())
        {
            // Confirms the code for the sample user straight on the server, as another signed-in
            // client would.
            var confirm = await http.PostAsync($"{Stand.Url}/QuickConnect/Authorize?code={label9()}&userId={Stand.UserId}", null);
            confirm.EnsureSuccessStatusCode();
        }
        for (var i = 0; i < 100 && label9() != "Authentication Successful."; i++) Thread.Sleep(100);
        var text = label9();
        form.Invoke(new Action(form.Close));
        Assert.Equal("Authentication Successful.", text);
        ConfigManager.SetEntry("APIKey", "");
        Assert.Equal("Season 2, Episode 5", Stand.Pass().State);
    }
}
