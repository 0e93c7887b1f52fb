// The start of JellyfinRPC: prepares the config, opens the settings window, and once it is closed
// sends what the user plays on Jellyfin to Discord every few seconds.
using System;
using System.Threading;
using System.Windows.Forms;

namespace JellyfinRPC
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            FileChecker.FolderCheck();
            FileChecker.FileCheck();
            // The Authorization headers of the log-ins send this DeviceID.
            if (ConfigManager.GetEntry("DeviceID") == "")
            {
                ConfigManager.SetEntry("DeviceID", JellyfinAPI.DeviceID());
            }

            Application.Run(new ConfigForm());
            UpdatePresence();
        }

        /// <summary>
        /// Runs on the main thread after the window has closed, since UpdateActivity waits on the
        /// Jellyfin reads.
        /// </summary>
        private static void UpdatePresence()
        {
            Discord.Discord discord = new Discord.Discord(DiscordRPC.discordAppID, Discord.CreateFlags.NoRequireDiscord);
            while (true)
            {
                DiscordRPC.UpdateActivity(discord);
                discord.RunCallbacks();
                Thread.Sleep(5000);
            }
        }
    }
}
