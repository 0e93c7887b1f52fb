 /*
  * Keeps key-value settings in a text file under the appdata folder. The static constructor loads
  * them into one shared dictionary when the class is first used. Reads come from that dictionary,
  * and each SetEntry or RemoveEntry rewrites the whole file from it. If the file is missing at
  * load, a header-only file is written first and then read back.
  */
 using System;
 using System.Collections.Generic;
 using System.Linq;
 using System.IO;
 
 namespace JellyfinRPC
 {
     class ConfigManager
     {
         private static string ConfigFile = Environment.GetEnvironmentVariable("appdata") + "/JellyfinRPC/Config.txt"; // No trailing slash!
         private const string SEPERATOR = "=";
         private static Dictionary<string, string> cfgEntries = new Dictionary<string, string>();
 
         static ConfigManager()
         {
             loadCfg();
         }
 
         private static void loadCfg()
         {
             cfgEntries.Clear();
             if (!File.Exists(ConfigFile)) saveCfg();
 
             using (StreamReader reader = File.OpenText(ConfigFile))
             {
                 string line = reader.ReadLine();
                 while (line != null)
                 {
                     if (line.StartsWith("*")) { line = reader.ReadLine(); continue; } // This is a comment!
                     string[] splitString = line.Split(SEPERATOR.First());
                     cfgEntries[splitString.First().Trim()] = string.Join(SEPERATOR, splitString.Skip(1)).Trim();
                     line = reader.ReadLine();
                 }
             }
         }
 
         private static void saveCfg()
         {
             using (StreamWriter writer = File.CreateText(ConfigFile))
             {
                 // Starts with '*', so loadCfg skips this header when the file is read back.
                 writer.WriteLine("**JellyfinDiscordRPC Config**");
                 foreach (KeyValuePair<string, string> pair in cfgEntries)
                 {
                     writer.WriteLine(string.Join(SEPERATOR, new string[] { pair.Key.Trim(), pair.Value.Trim() }));
                 }
             }
         }
 
         public static void SetEntry(string key, string value)
         {
             key = key.Trim();
             // Line breaks are removed because each entry must fit on a single line of the file.
             value = value.Trim().Replace("\n", string.Empty).Replace("\r", string.Empty);
             if (EntryExists(key)) cfgEntries[key] = value;
             else cfgEntries.Add(key, value);
             saveCfg();
         }
 
         public static bool EntryExists(string key)
         {
             return cfgEntries.ContainsKey(key);
         }
 
         public static string GetEntry(string key)
         {
             return EntryExists(key) ? cfgEntries[key] : string.Empty;
         }
 
         public static void RemoveEntry(string key)
         {
             cfgEntries.Remove(key.Trim());
             saveCfg();
         }

         /// <summary>
         /// A missing key gets the default stored and saved, so it then shows up in the file.
         /// </summary>
         public static string GetEntry(string key, string defaultValue)
         {
             if (!EntryExists(key))
             {
                 SetEntry(key, defaultValue);
                 return defaultValue;
             } else
             {
                 return GetEntry(key);
             }
         }
     }
 }
