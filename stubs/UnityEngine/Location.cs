// Stand-in for the Unity engine (not Unity's code): the device's location service, whose position
// and permission the host sets (Player.SetLocation).
namespace UnityEngine
{
    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
        public float latitude { get; internal set; }
        public float longitude { get; internal set; }
    }

    public class LocationService
    {
        internal static bool enabledByUser;
        internal static LocationInfo data;
        static LocationServiceStatus statusField;

        internal static void Reset() { enabledByUser = false; data = new LocationInfo(); statusField = LocationServiceStatus.Stopped; }

        public bool isEnabledByUser { get { return enabledByUser; } }
        public LocationServiceStatus status { get { return statusField; } }
        public LocationInfo lastData { get { return data; } }
        /// <summary>
        /// A user-enabled service is Running at once here, while Unity's Start first reports
        /// Initializing.
        /// </summary>
        public void Start() { statusField = enabledByUser ? LocationServiceStatus.Running : LocationServiceStatus.Failed; }
        public void Stop() { statusField = LocationServiceStatus.Stopped; }
    }
}
