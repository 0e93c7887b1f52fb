 using System;
 using System.Linq;
 using System.Diagnostics;
 
 namespace JellyfinRPC
 {
     class DiscordRPC
     {       
         /// <summary>
         /// Parsed once when the class is first used; an empty or missing DiscordClientID entry
         /// makes long.Parse throw here.
         /// </summary>
         public static long discordAppID = long.Parse(ConfigManager.GetEntry("DiscordClientID"));
         public static void UpdateActivity(Discord.Discord discord)
         {

             Discord.ActivityManager activityManager = discord.GetActivityManager();
             // The result is '|'-separated: image key, image text, details, state, then two date
             // strings read at indices 4 and 5.
             var arr = JellyfinAPI.Jellyfin().Result?.Split('|');
             // if null, clear presence
             if (arr != null)
             {
                 // Start is now minus the index-5 position played; End adds the span from index 5
                 // to index 4 to now, e.g. 600s minus 200s gives End = now + 400.
                 Discord.Activity activity = new Discord.Activity
                 {
                     Details = arr[2],
                     State = arr[3],
                     Timestamps =
             {
                 Start = Utils.DateTimeInUnix(DateTime.Now - (DateTime.Parse(arr[5]) - DateTime.MinValue)), // 5th pass from cs jelly api
                 End = Utils.DateTimeInUnix(DateTime.Now) + (Utils.DateTimeInUnix(DateTime.Parse(arr[4])) - Utils.DateTimeInUnix(DateTime.Parse(arr[5]))), // 4th pass from cs jelly api
             },
                     Assets =
             {
                 LargeImage = arr[0],
                 LargeText = arr[1] // 1st pass from cs jelly api
             },
                 };

                 // Written before the SDK callback, so the status line shows even if the update
                 // later fails.
                 StatusManager.WriteStatusLine(string.Format("Details: {0}, State:{1}", arr[2], arr[3]));

                 activityManager.UpdateActivity(activity, (result) =>
                 {
                     ConsoleManager.WriteToConsole(string.Format("Updating Presence. Details: {0}, State: {1}, Result: {2}", activity.Details, activity.State, result));
                 });
             }
             else
             {
                 // A null result from Jellyfin clears any presence set on an earlier pass.
                 activityManager.ClearActivity((result) =>
                 {
                     ConsoleManager.WriteToConsole(string.Format("Update Activity {0}", result));
                 });
             }
         }
     }
 }
