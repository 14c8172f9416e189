// Stand-in for the ad networks, not an ad SDK: a request is printed and no ad is shown.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show(string network) => Engine.log("[ad] " + network + " ad asked for; none shown");
    }
}
