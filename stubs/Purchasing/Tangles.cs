// Stand-in for the project's generated receipt-key classes (GooglePlayTangle, AppleTangle in
// UnityEngine.Purchasing.Security). The hidden keys are not ours to write: they give no data.

namespace UnityEngine.Purchasing.Security
{
    public class GooglePlayTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }

    public class AppleTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }
}
