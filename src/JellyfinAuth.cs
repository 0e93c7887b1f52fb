 /*
  * Holds the User, AccessToken and ServerId that Json.NET fills from a JSON object using the named
  * properties.
  */
 using Newtonsoft.Json;
 
 namespace JellyfinRPC
 {
     public class JellyfinAuth
     {
         [JsonProperty("User")]
         public User User { get; set; }
         [JsonProperty("AccessToken")]
         public string AccessToken { get; set; }
         [JsonProperty("ServerId")]
         public string ServerId { get; set; }
     }
 
 }
