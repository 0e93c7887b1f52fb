/*
 * Holds what is known about the item being played: display texts, progress and length as DateTime
 * values, a music flag and the raw item JSON.
 */
using System;
using Newtonsoft.Json.Linq;

namespace JellyfinRPC
{
    public class PlayingInfo
    {
        public string Title { get; set; }
        public string Artist { get; set; }
        public string AlbumCover { get; set; }
        public string Season { get; set; }
        public string Episode { get; set; }
        public DateTime Progress { get; set; }
        public DateTime Duration { get; set; }
        public bool IsMusic { get; set; }
        public JToken NowPlayingItem { get; set; }
    }
}
