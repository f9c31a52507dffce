// Stand-in for Unity's Handheld, Ping and WWW (UnityEngine); no device or network here: vibration is logged,
// Ping and WWW do nothing.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
    }

    public sealed class Ping
    {
        public Ping(string address) { }
    }

    public class WWW
    {
        public WWW(string url) { }
    }
}
