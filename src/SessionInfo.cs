 /*
  * Holds three session fields: two raw JSON arrays kept as JArray, and a remote endpoint string.
  */
 using Newtonsoft.Json;
 using Newtonsoft.Json.Linq;
 
 namespace JellyfinRPC
 {
     public class SessionInfo
     {
         public JArray AdditionalUsers { get; set; }
         public string RemoteEndPoint { get; set; }
         public JArray PlayableMediaTypes { get; set; }
     }
 
 }
