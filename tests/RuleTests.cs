/*
 * Checks single rules: how the config file is parsed and rewritten, the DeviceID format, and how
 * one presence pass turns the sessions written by Stand.Play into Discord's activity for films,
 * music, other users and failures.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using JellyfinRPC;
using Newtonsoft.Json.Linq;
using Xunit;

public class RuleTests
{
    public RuleTests()
    {
        Stand.Reset();
    }

    /// <summary>
    /// PositionTicks are 100 ns units, so 300000000 is 30 seconds played.
    /// </summary>
    static JObject Session(string userId, object item)
    {
        return JObject.FromObject(new { UserId = userId, NowPlayingItem = item, PlayState = new { PositionTicks = 300000000 } });
    }

    [Fact]
    public void ConfigSkipsStarLinesSplitsOnTheFirstEqualsAndStoresDefaults()
    {
        var file = Path.Combine(Environment.GetEnvironmentVariable("appdata"), "JellyfinRPC", "Config.txt");
        File.WriteAllLines(file, new[] { "**header", "*Note=x", " Key = a=b ", "Bare", "Twice=1", "Twice=2" });
        // loadCfg is private; reflection makes ConfigManager re-read the file written by hand
        // above.
        typeof(ConfigManager).GetMethod("loadCfg", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        Assert.False(ConfigManager.EntryExists("*Note"));
        Assert.Equal("a=b", ConfigManager.GetEntry("Key"));
        Assert.True(ConfigManager.EntryExists("Bare"));
        Assert.Equal("", ConfigManager.GetEntry("Bare"));
        Assert.Equal("2", ConfigManager.GetEntry("Twice"));
        Assert.Equal("", ConfigManager.GetEntry("Missing"));
        Assert.Equal("fallback", ConfigManager.GetEntry("Missing", "fallback"));
        ConfigManager.SetEntry("Lines", "one\r\ntwo");
        // The rewrite drops starred lines, trims keys and values, keeps the last duplicate, stores
        // a default handed to GetEntry, strips line breaks and puts the standard header first.
        Assert.Equal(new[] { "**JellyfinDiscordRPC Config**", "Key=a=b", "Bare=", "Twice=2", "Missing=fallback", "Lines=onetwo" }, File.ReadAllLines(file));
    }

    [Fact]
    public void DeviceIdIsTheBase64OfAnIntegersDigits()
    {
        // The ID must decode from Base64 to UTF-8 text that parses as an int.
        var text = Encoding.UTF8.GetString(Convert.FromBase64String(JellyfinAPI.DeviceID()));
        Assert.True(int.TryParse(text, out _), text);
    }

    [Fact]
    public void PresenceOfAFilmHasNoState()
    {
        // A Movie has no season or episode, so State is an empty string rather than null.
        Stand.Play(Session(Stand.UserId, new { Name = "Harbour Lights", Type = "Movie", RunTimeTicks = 60000000000 }));
        var activity = Stand.Pass();
        Assert.Equal("Watching Harbour Lights", activity.Details);
        Assert.Equal("", activity.State);
    }

    [Fact]
    public void PresenceOfMusicShowsTheFirstArtistTheAlbumAndTheFirstImageTag()
    {
        // The first ImageTag is empty, so the second is used; only the first of two artists
        // appears.
        Stand.Play(Session(Stand.UserId, new { Name = "Tidewater", Type = "Audio", Album = "Low Tide", Artists = new[] { "Mara", "Oskar" }, RunTimeTicks = 2400000000, MediaStreams = new[] { new { ImageTag = "" }, new { ImageTag = "c0ffee" } } }));
        var activity = Stand.Pass();
        Assert.Equal(new[] { "Tidewater", "Mara", "c0ffee", "Low Tide" }, new[] { activity.Details, activity.State, activity.Assets.LargeImage, activity.Assets.LargeText });
    }

    [Fact]
    public void MusicWithoutImageTagsOrArtistsFallsBack()
    {
        // Lower-case "audio" still counts as music, and with no artists, album or image tag each
        // field takes its fallback.
        Stand.Play(Session(Stand.UserId, new { Name = "Tidewater", Type = "audio", RunTimeTicks = 2400000000, MediaStreams = new[] { new { Type = "Audio" } } }));
        var activity = Stand.Pass();
        Assert.Equal(new[] { "album_cover", "Unknown Artist", "Unknown Album" }, new[] { activity.Assets.LargeImage, activity.State, activity.Assets.LargeText });
    }

    [Fact]
    public void OnlyTheConfiguredUsersPlayingSessionIsShown()
    {
        var film = new { Name = "Harbour Lights", Type = "Movie", RunTimeTicks = 60000000000 };
        // Another user's session and the configured user's idle session come first; only the
        // third, playing for the configured user, is shown.
        Stand.Play(Session("someone-else", film), new JObject { ["UserId"] = Stand.UserId }, Stand.Sample["Sessions"][0]);
        Assert.Equal("Watching Northern Lights - The Long Night", Stand.Pass().Details);
        Stand.Play(Session("someone-else", film));
        Assert.Null(Stand.Pass());
    }

    [Fact]
    public async Task PresenceIsClearedWhenNothingPlaysOrTheServerFails()
    {
        // One Discord object across passes, so a cleared activity shows as null instead of a fresh
        // object's unset one.
        var discord = new Discord.Discord(DiscordRPC.discordAppID, Discord.CreateFlags.NoRequireDiscord);
        Assert.NotNull(Stand.Pass(discord));
        // No arguments leaves the Sessions list empty.
        Stand.Play();
        Assert.Null(Stand.Pass(discord));
        Stand.Reset();
        Assert.NotNull(Stand.Pass(discord));
        // A wrong key makes the read fail, and the pass then clears the presence.
        ConfigManager.SetEntry("APIKey", "wrong");
        Assert.Null(await JellyfinAPI.Jellyfin());
        Assert.Null(Stand.Pass(discord));
    }
}
