 
 /*
  * Holds a username and password as two plain string properties.
  */
 namespace JellyfinRPC
 {
     public class Login
     {
         public string username { get; set; }
         public string pw { get; set; }
     }
 }
