// Stand-in for TaskEx of Microsoft.Bcl.Async, which no registry here serves: it hands on to
// Task.Delay.
namespace System.Threading.Tasks
{
    static class TaskEx
    {
        public static Task Delay(int millisecondsDelay)
        {
            return Task.Delay(millisecondsDelay);
        }
    }
}
