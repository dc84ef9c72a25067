using UnityEngine;

namespace CalviNor
{
    /// <summary>
    /// App-wide state read before network calls and heavy loads.
    /// </summary>
    public static class AppDataManager
    {
        public static bool IsNetworkReachable
        {
            get { return Application.internetReachability != NetworkReachability.NotReachable; }
        }

        /// <summary>
        /// Set once the OS has warned of low memory; album art is no longer loaded after that.
        /// </summary>
        public static bool DidReceieveMemoryWaring { get; set; }
    }
}
