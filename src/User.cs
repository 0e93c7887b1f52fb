 /*
  * Holds one user's account data as flat properties: name, ids, image tag, the password and
  * auto-login flags, and the login and activity dates kept as strings. Json.NET fills it when it
  * is nested inside JellyfinAuth.
  */
 using Newtonsoft.Json.Linq;
 
 namespace JellyfinRPC
 {
     public class User
     {
         public string Name { get; set; }
         public string ServerId { get; set; }
         public string Id { get; set; }
         public string PrimaryImageTag { get; set; }
         public bool HasPassword { get; set; }
         public bool HasConfiguredPassword { get; set; }
         public bool HasConfiguredEasyPassword { get; set; }
         public bool EnableAutoLogin { get; set; }
         public string LastLoginDate { get; set; }
         public string LastActivityDate { get; set; }
         public int PrimaryImageAspectRatio { get; set; }
     }
 
 }
