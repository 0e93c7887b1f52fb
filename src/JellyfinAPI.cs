/*
 * Reads what the configured user is playing on a Jellyfin server and turns it into one
 * pipe-separated status string. It also signs the app in to that server, either by Quick Connect
 * or by username and password. Jellyfin calls GetCurrentlyPlaying, which scans /Sessions for the
 * configured UserID, then picks an image and builds the text fields. Both sign-in paths end by
 * storing an access token under the JellyfinToken config entry, which the session and logo reads
 * then prefer over APIKey. Quick Connect keeps its state in static fields: AuthWithQuickConnect
 * stores the secret, then calls CheckQuickConnectStatus in a loop until authSuccess or formClosed
 * is set.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace JellyfinRPC
{
    class JellyfinAPI
    {
        /// <summary>
        /// Secret returned by /QuickConnect/Initiate; while it is null or empty,
        /// CheckQuickConnectStatus returns without querying the server.
        /// </summary>
        public static string quickConnectToken;
        /// <summary>
        /// Only read in this class, as a stop condition of the polling loop in
        /// AuthWithQuickConnect; nothing here sets it.
        /// </summary>
        public static bool formClosed;
        /// <summary>
        /// Reset to false when a Quick Connect attempt starts and set true by
        /// CheckQuickConnectStatus once a token is stored, which ends the polling loop.
        /// </summary>
        public static bool authSuccess;

        /// <summary>
        /// Returns image|what|title|state|duration|progress joined by '|', or null when nothing is
        /// playing for the user or any step throws. For an episode with SeriesName "Show", Name
        /// "Pilot", ParentIndexNumber 1 and IndexNumber 2, the middle fields read Jellyfin|Watching
        /// Show - Pilot|Season 1, Episode 2.
        /// </summary>
        public async static Task<string> Jellyfin()
        {
            try
            {
                var playInfo = await GetCurrentlyPlaying();

                if (playInfo != null)
                {
                    // Music takes the first stream ImageTag and other media take the server's
                    // LogoUrl; each has a fixed fallback name.
                    string playingImage;
                    var nowPlaying = playInfo.NowPlayingItem;

                    // Get image
                    if (playInfo.IsMusic)
                    {
                        playingImage = GetAlbumCover(nowPlaying);
                    }
                    else
                    {
                        playingImage = await GetJellyfinLogo();
                    }

                    var playingWhat = playInfo.IsMusic ? nowPlaying["Album"]?.ToString() ?? "Unknown Album" : "Jellyfin";
                    // An item without SeriesName gives "Watching Title"; music uses the bare
                    // title, or an empty string when Name is missing.
                    var playingTitle = !playInfo.IsMusic ? (nowPlaying["SeriesName"] != null ? $"Watching {nowPlaying["SeriesName"]} - {playInfo.Title}" : $"Watching {playInfo.Title}") : playInfo.Title ?? "";
                    // Items without SeriesName get an empty state; an episode lacking index
                    // numbers shows the "N/A" set in GetCurrentlyPlaying.
                    var playingState = !playInfo.IsMusic ? (nowPlaying["SeriesName"] != null ? $"Season {playInfo.Season}, Episode {playInfo.Episode}" : "") : playInfo.Artist ?? "";

                    // Duration and Progress are DateTime values here, so they appear in their
                    // default ToString form.
                    return $"{playingImage}|{playingWhat}|{playingTitle}|{playingState}|{playInfo.Duration}|{playInfo.Progress}";
                }
            }
            catch (System.Exception exception)
            {
                ConsoleManager.WriteToConsole($"Error fetching Jellyfin data: {exception.Message}");
            }

            return null;
        }

        /// <summary>
        /// Used in the Client part of the Authorization header sent by both sign-in methods.
        /// </summary>
        public static string AssemblyVersion
        {
            get { return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        /// <summary>
        /// Returns the LogoUrl field of /System/Info; when the server omits that field,
        /// "jellyfin_logo" is returned as well.
        /// </summary>
        private async static Task<string> GetJellyfinLogo()
        {
            using (var http = new HttpClient())
            {
                try
                {
                    // As in GetCurrentlyPlaying, the stored JellyfinToken is sent as api_key when
                    // there is one, else the APIKey. Every failure falls back to "jellyfin_logo".
                    var apiKey = ConfigManager.GetEntry("JellyfinToken") != "" ? ConfigManager.GetEntry("JellyfinToken") : ConfigManager.GetEntry("APIKey");
                    {
                        // Get Server Info -- Logo URL Is Needed
                        var getServerInfo = await http.GetAsync($"{ConfigManager.GetEntry("ServerURL")}/System/Info?api_key={apiKey}");
                        // A non-success status throws here and lands in the catch below.
                        getServerInfo.EnsureSuccessStatusCode();

                        var response = await getServerInfo.Content.ReadAsStringAsync();
                        var jsonContent = JObject.Parse(response);
                        var logoUrl = jsonContent["LogoUrl"]?.ToString();

                        return logoUrl ?? "jellyfin_logo";
                    }
                }
                catch (System.Exception exception)
                {
                    ConsoleManager.WriteToConsole($"Error fetching Jellyfin logo: {exception.Message}");
                }
            }

            return "jellyfin_logo";
        }

        /// <summary>
        /// Returns the first session whose UserId equals the configured UserID and that has a
        /// NowPlayingItem. Sessions of other users and idle sessions are skipped, and null comes
        /// back when none match or anything throws.
        /// </summary>
        private async static Task<PlayingInfo> GetCurrentlyPlaying()
        {
            using (var http = new HttpClient())
            {
                try
                {
                    // Sessions are read with the stored JellyfinToken as api_key when there is one,
                    // else with the APIKey.
                    var apiKey = ConfigManager.GetEntry("JellyfinToken") != "" ? ConfigManager.GetEntry("JellyfinToken") : ConfigManager.GetEntry("APIKey");
                    {
                        // Get All The Current Sessions
                        var getSessions = await http.GetAsync($"{ConfigManager.GetEntry("ServerURL")}/Sessions?api_key={apiKey}");
                        getSessions.EnsureSuccessStatusCode();

                        var response = await getSessions.Content.ReadAsStringAsync();
                        // The body must be a JSON array; anything else throws on parse and is
                        // caught below.
                        var jsonContent = JArray.Parse(response);

                        foreach (var session in jsonContent)
                        {
                            // Filter Entries
                            if (session["UserId"]?.ToString() == ConfigManager.GetEntry("UserID") && session["NowPlayingItem"] != null)
                            {
                                var nowPlaying = session["NowPlayingItem"];
                                var itemType = nowPlaying["Type"]?.ToString();
                                // Type is compared in lower case, so both "Audio" and "audio"
                                // count as music.
                                var isMusic = itemType?.ToLower() == "audio";

                                // Non-music items keep an empty AlbumCover and the "Unknown
                                // Artist" default.
                                var albumCover = "";
                                var artist = "Unknown Artist";

                                if (isMusic)
                                {
                                    albumCover = GetAlbumCover(nowPlaying);

                                    // Only the first entry of Artists is used; a missing or empty
                                    // array keeps the default.
                                    var artists = nowPlaying["Artists"]?.ToObject<JArray>();
                                    if (artists != null && artists.Count > 0)
                                    {
                                        artist = artists[0].ToString();
                                    }
                                    else
                                    {
                                        artist = "Unknown Artist";
                                    }
                                }

                                // Ticks are cast straight to long and wrapped in a DateTime from
                                // year 1, so the time of day carries the position: 600000000 ticks
                                // of 100 ns read as 00:01:00. A missing PlayState or tick value
                                // throws, and the catch returns null.
                                return new PlayingInfo
                                {
                                    Title = nowPlaying["Name"]?.ToString(),
                                    Artist = artist,
                                    AlbumCover = albumCover,
                                    Season = nowPlaying["ParentIndexNumber"]?.ToString() ?? "N/A",
                                    Episode = nowPlaying["IndexNumber"]?.ToString() ?? "N/A",
                                    Progress = new DateTime((long)session["PlayState"]["PositionTicks"]),
                                    Duration = new DateTime((long)nowPlaying["RunTimeTicks"]),
                                    IsMusic = isMusic,
                                    NowPlayingItem = nowPlaying
                                };
                            }
                        }
                    }
                }
                catch (System.Exception exception)
                {
                    ConsoleManager.WriteToConsole($"Error fetching Jellyfin data: {exception.Message}");
                }
            }

            return null;
        }

        /// <summary>
        /// Scans MediaStreams in order and returns the first non-empty ImageTag; a missing array or
        /// no tag gives "album_cover".
        /// </summary>
        private static string GetAlbumCover(JToken nowPlaying)
        {
            var mediaStreams = nowPlaying["MediaStreams"]?.ToObject<JArray>();
            if (mediaStreams != null)
            {
                foreach (var stream in mediaStreams)
                {
                    var imageTag = stream["ImageTag"]?.ToString();
                    if (!string.IsNullOrEmpty(imageTag))
                    {
                        return imageTag;
                    }
                }
            }

            return "album_cover";
        }

        /// <summary>
        /// Asks /QuickConnect/Initiate for a code and secret, shows the code in label9 of the open
        /// ConfigForm, then polls until sign-in succeeds or formClosed is set.
        /// </summary>
        public async static Task AuthWithQuickConnect()
        {
            using (var http = new HttpClient())
            {
                // Header in the MediaBrowser scheme naming this client, the host name, the stored
                // DeviceID and the OS version.
                http.DefaultRequestHeaders.Add("Authorization", $"MediaBrowser Client=\"JellyfinRPC {AssemblyVersion}, \", Device=\"{Dns.GetHostName()}\", DeviceId=\"{ConfigManager.GetEntry("DeviceID")}\", Version=\"running on {Environment.OSVersion}\"");

                if (ConfigManager.GetEntry("ServerURL") != "")
                {
                    var initQuery = await http.GetAsync($"{ConfigManager.GetEntry("ServerURL")}/QuickConnect/Initiate");
                    // Cleared before polling, so an earlier success does not end the new loop at
                    // once.
                    authSuccess = false;

                    // A 401 from Initiate is taken to mean Quick Connect is turned off on the
                    // server.
                    if (initQuery.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        System.Windows.Forms.MessageBox.Show("This server does not have Quick Connect enabled.", "Quick Connect Unavailable.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        try
                        {
                            initQuery.EnsureSuccessStatusCode();

                            var response = await initQuery.Content.ReadAsStringAsync();
                            var jsonContent = JObject.Parse(response);

                            // An empty JSON object skips both the code display and the polling.
                            if (jsonContent.HasValues)
                            {
                                string codeData = jsonContent.Value<String>("Code");

                                // A missing or empty Secret leaves quickConnectToken null.
                                if (jsonContent.Value<String>("Secret") != null && jsonContent.Value<String>("Secret") != "")
                                {
                                    quickConnectToken = jsonContent.Value<String>("Secret");
                                } else {
                                    quickConnectToken = null;
                                }

                                (Application.OpenForms["ConfigForm"] as ConfigForm).label9.Text = codeData;

                                // Each pass waits inside CheckQuickConnectStatus; an exception
                                // thrown there leaves the loop and is shown by the catch below.
                                while (!authSuccess && !formClosed)
                                {
                                    await CheckQuickConnectStatus();
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            // Shows the full exception text, stack trace included.
                            MessageBox.Show(exception.ToString());
                        }
                    }
                } else {
                    MessageBox.Show("No Server URL is set.", "Quick Connect Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Builds a random id: four random bytes read as a signed int, then its decimal text, then
        /// that text in Base64. For the int 42 the text "42" becomes "NDI="; negative values keep
        /// their minus sign in the text.
        /// </summary>
        public static string DeviceID()
        {
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                byte[] randomBytes = new byte[4];
                rng.GetBytes(randomBytes);
                int randomInt = BitConverter.ToInt32(randomBytes, 0);

                byte[] inputBytes = Encoding.UTF8.GetBytes(randomInt.ToString());
                return Convert.ToBase64String(inputBytes);
            }
        }

        /// <summary>
        /// Signs in at /Users/AuthenticateByName and stores the returned AccessToken as
        /// JellyfinToken. A 401 shows a message; any other non-success status throws out of this
        /// method, since nothing here catches it.
        /// </summary>
        public async static Task GetTokenFromUsernameAndPassword(string Username, string Password)
        {
            using (var http = new HttpClient())
            {
                http.DefaultRequestHeaders.Add("Authorization", $"MediaBrowser Client=\"JellyfinRPC {AssemblyVersion}, \", Device=\"{Dns.GetHostName()}\", DeviceId=\"{ConfigManager.GetEntry("DeviceID")}\", Version=\"running on {Environment.OSVersion}\"");

                if (ConfigManager.GetEntry("ServerURL") != "")
                {
                    // Login is serialized by Newtonsoft, so its member names or attributes set the
                    // JSON field names.
                    Login login = new Login{username = Username, pw = Password};
                    string json = Newtonsoft.Json.JsonConvert.SerializeObject(login);

                    var authQuery = await http.PostAsync($"{ConfigManager.GetEntry("ServerURL")}/Users/AuthenticateByName", new StringContent(json, Encoding.UTF8, "application/json"));

                    if (authQuery.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        System.Windows.Forms.MessageBox.Show("The Username or Password is incorrect.", "Authentication Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        authQuery.EnsureSuccessStatusCode();

                        var response = await authQuery.Content.ReadAsStringAsync();
                        var jsonContent = JObject.Parse(response);

                        string accessToken = jsonContent.Value<String>("AccessToken");

                        // A null token leaves the stored JellyfinToken unchanged.
                        if (accessToken != null && accessToken != " ")
                        {
                            ConfigManager.SetEntry("JellyfinToken", accessToken);
                        }
                    }
                } else {
                    MessageBox.Show("No Server URL is set.", "Quick Connect Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Does one polling step. Without a secret it returns at once; otherwise it waits, asks
        /// /QuickConnect/Connect whether the code was approved and, on approval, trades the secret
        /// for an access token.
        /// </summary>
        public async static Task CheckQuickConnectStatus()
        {
            using (var http = new HttpClient())
            {
                if (quickConnectToken != null && quickConnectToken != "")
                {
                    // This 1000 delay sets the pace of the loop in AuthWithQuickConnect, one
                    // server query per pass.
                    await TaskEx.Delay(1000);

                    var queryToken = await http.GetAsync($"{ConfigManager.GetEntry("ServerURL")}/QuickConnect/Connect?Secret={quickConnectToken}");
                    // Non-success statuses throw to the caller, which ends the polling loop.
                    queryToken.EnsureSuccessStatusCode();

                    var response = await queryToken.Content.ReadAsStringAsync();
                    var jsonContent = JObject.Parse(response);

                    if (jsonContent.Value<bool>("Authenticated"))
                    {
                        // The secret itself is sent in the AccessToken property of the request
                        // body.
                        JellyfinAuth auth = new JellyfinAuth{AccessToken = quickConnectToken};
                        string json = Newtonsoft.Json.JsonConvert.SerializeObject(auth);

                        var getToken = await http.PostAsync($"{ConfigManager.GetEntry("ServerURL")}/Users/AuthenticateWithQuickConnect", new StringContent(json, Encoding.UTF8, "application/json"));
                        getToken.EnsureSuccessStatusCode();

                        var loginResponse = await getToken.Content.ReadAsStringAsync();
                        var loginJsonContent = JObject.Parse(loginResponse);

                        if (loginJsonContent.HasValues)
                        {
                            string accessToken = loginJsonContent.Value<String>("AccessToken");

                            if (accessToken != null && accessToken != "")
                            {
                                // Later session and logo reads send this token as api_key.
                                ConfigManager.SetEntry("JellyfinToken", accessToken);
                                // Setting this ends the polling loop in AuthWithQuickConnect.
                                authSuccess = true;

                                (Application.OpenForms["ConfigForm"] as ConfigForm).label9.Text = "Authentication Successful.";
                            }
                            else
                            {
                                // This reaches the catch in AuthWithQuickConnect, which shows it
                                // and stops polling.
                                throw new System.Exception("The server did not return an access token, this shouldn't happen.");
                            }
                        }
                        else
                        {
                            // authSuccess stays as it was, so the loop polls again after this
                            // message.
                            MessageBox.Show("The server didn't respond for authentication.", "Authentication Error.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        }
                    }
                    else
                    {
                        // Not yet approved, so the loop keeps polling.
                        authSuccess = false;
                    }
                }
            }
        }
    }
}
