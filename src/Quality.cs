/*
 * Keeps a low, medium or high quality choice. Start applies the level stored under "Settings" and
 * ticks the matching option. Each click method applies, ticks and stores one level. Once crosCLK
 * has stored "QSetting" as 1, the dialog stays hidden on later runs.
 */
using UnityEngine;

public class Quality : MonoBehaviour {
    public GameObject qualityDlg;
    public GameObject lowTick;
    public GameObject mediumTick;
    public GameObject highTick;

    private void Awake()
    {
        // Awake runs before Start; a "QSetting" of 1 means the dialog was closed before, so it is
        // hidden on load.
        if(PlayerPrefs.GetInt("QSetting") == 1)
        {
            qualityDlg.SetActive(false);
        }
    }


    // Use this for initialization
    void Start ()
    {
        // A missing key reads as 0, so a first run applies level 0 (low). Stored values other than
        // 0, 1 or 2 change nothing here.
        if (PlayerPrefs.GetInt("Settings") == 0)
        {
            lowTick.SetActive(true);
            mediumTick.SetActive(false);
            highTick.SetActive(false);
            QualitySettings.SetQualityLevel(0);
        }
        if (PlayerPrefs.GetInt("Settings") == 1)
        {
            lowTick.SetActive(false);
            mediumTick.SetActive(true);
            highTick.SetActive(false);
            QualitySettings.SetQualityLevel(1);
        }
        if (PlayerPrefs.GetInt("Settings") == 2)
        {
            lowTick.SetActive(false);
            mediumTick.SetActive(false);
            highTick.SetActive(true);
            QualitySettings.SetQualityLevel(2);
        }
    }

    public void qualitybtnClick()
    {
        qualityDlg.SetActive(true);
    }
    /// <summary>
    /// The three click methods differ only in the level. Each sets exactly one tick, applies the
    /// level index and saves it so that Start restores it next time.
    /// </summary>
    public void lowClick()
    {
        lowTick.SetActive(true);
        mediumTick.SetActive(false);
        highTick.SetActive(false);
        QualitySettings.SetQualityLevel(0);
        PlayerPrefs.SetInt("Settings", 0);
    }
    public void mediumClick()
    {
        lowTick.SetActive(false);
        mediumTick.SetActive(true);
        highTick.SetActive(false);
        QualitySettings.SetQualityLevel(1);
        PlayerPrefs.SetInt("Settings", 1);
    }
    public void highClick()
    {
        lowTick.SetActive(false);
        mediumTick.SetActive(false);
        highTick.SetActive(true);
        QualitySettings.SetQualityLevel(2);
        PlayerPrefs.SetInt("Settings", 2);
    }
    public void crosCLK()
    {
        qualityDlg.SetActive(false);
        PlayerPrefs.SetInt("QSetting", 1);
    }
}
