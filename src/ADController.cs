using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Made once in the splash and kept across scene loads; each Show call hands the request on to its
/// ad network.
/// </summary>
public class ADController : MonoBehaviour
{
    public static ADController instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowAdMob()
    {
        Advertisement.Show("AdMob");
    }

    public void ShowUnityAd()
    {
        Advertisement.Show("Unity Ads");
    }

    public void ShowFaceBookAds()
    {
        Advertisement.Show("Facebook");
    }
}
