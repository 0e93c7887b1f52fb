// Stand-in for the Discord Game SDK, which no registry serves and which talks to a running
// Discord client. It keeps the activity that it is given, prints one line of what Discord would
// show, and calls the callbacks with Result.Ok from RunCallbacks, as the SDK does.
using System;
using System.Collections.Generic;

namespace Discord
{
    public enum Result
    {
        Ok
    }

    public enum CreateFlags
    {
        NoRequireDiscord
    }

    public class Discord
    {
        private readonly ActivityManager activityManager = new ActivityManager();

        public Discord(long clientId, CreateFlags flags)
        {
        }

        public ActivityManager GetActivityManager()
        {
            return activityManager;
        }

        public void RunCallbacks()
        {
            activityManager.RunCallbacks();
        }
    }

    public class ActivityManager
    {
        private readonly List<Action<Result>> pending = new List<Action<Result>>();

        /// <summary>
        /// What Discord shows now; null when nothing has been set or it was cleared.
        /// </summary>
        public Activity Activity { get; private set; }

        public void UpdateActivity(Activity activity, Action<Result> callback)
        {
            Activity = activity;
            Console.WriteLine("Discord presence: {0} | {1} | start {2}, end {3} | image {4} ({5})", activity.Details, activity.State, activity.Timestamps.Start, activity.Timestamps.End, activity.Assets.LargeImage, activity.Assets.LargeText);
            pending.Add(callback);
        }

        public void ClearActivity(Action<Result> callback)
        {
            Activity = null;
            Console.WriteLine("Discord presence cleared");
            pending.Add(callback);
        }

        internal void RunCallbacks()
        {
            var callbacks = pending.ToArray();
            pending.Clear();
            foreach (var callback in callbacks) callback(Result.Ok);
        }
    }

    public class Activity
    {
        public string Details { get; set; }
        public string State { get; set; }
        public ActivityTimestamps Timestamps { get; } = new ActivityTimestamps();
        public ActivityAssets Assets { get; } = new ActivityAssets();
    }

    public class ActivityTimestamps
    {
        public long Start { get; set; }
        public long End { get; set; }
    }

    public class ActivityAssets
    {
        public string LargeImage { get; set; }
        public string LargeText { get; set; }
    }
}
