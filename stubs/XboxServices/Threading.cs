// Stand-in for the Xbox 360's Thread.SetProcessorAffinity (pinning a thread to a hardware thread):
// the desktop leaves thread placement to the operating system. In namespace ScaryHouse so that every
// caller reaches it as it stands.
using System.Threading;

namespace ScaryHouse
{
    public static class ThreadExtensions
    {
        public static void SetProcessorAffinity(this Thread thread, params int[] hardwareThreads) { }
    }
}
