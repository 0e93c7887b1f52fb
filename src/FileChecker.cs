 /*
  * Makes sure the JellyfinRPC folder under appdata exists, then that Config.txt exists in it. A
  * missing file is written from the bundled default resource, and an existing file is never
  * overwritten. FolderCheck must come first, since File.WriteAllBytes does not create folders.
  */
 using System;
 using System.IO;
 
 namespace JellyfinRPC
 {
     class FileChecker
     {
         public static void FolderCheck()
         {
             if (!Directory.Exists(Environment.GetEnvironmentVariable("appdata") + "/JellyfinRPC"))
             {
                 Directory.CreateDirectory(Environment.GetEnvironmentVariable("appdata") + "/JellyfinRPC");
             }
         }
         public static void FileCheck()
         {
             if (!File.Exists(Environment.GetEnvironmentVariable("appdata") + "/JellyfinRPC/Config.txt"))
             {
                 File.WriteAllBytes(Environment.GetEnvironmentVariable("appdata") + "/JellyfinRPC/Config.txt", Properties.Resources.Config_txt_default);
             }
         }
     }
 }
