/*
 * Drives the level map scene. On start it reads the unlocked level count from PlayerPrefs, tints
 * the unlocked buttons white, pulses the highest one and may open the rate-us panel after a delay.
 * Level buttons call LoadLevel, which saves the chosen number and either loads the GamePlay scene
 * or flashes the locked panel, then calls the ad controller. The arrow buttons swap which map page
 * is active. Escape closes the rate-us panel when isRateUS is set, and otherwise returns to the
 * Vehicle Selection scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class LevelSelection : MonoBehaviour
{
    public static LevelSelection instance;
    public Button[] levelButton;
    /// <summary>
    /// The 1-based level number last chosen, which nextButtonFunction compares against
    /// unlockLevelNum.
    /// </summary>
    private int levelNum = 1;
    public GameObject loading;

    public GameObject rateUs;
    private int pageNo = 0;

    public GameObject leftbtn, rightbtn;

    public AudioClip click;
    AudioSource source;
    Camera mainCamera;
    /// <summary>
    /// The count of unlocked levels, read from "UnlockedLevel" and capped at levelButton.Length,
    /// which is also the 1-based number of the highest unlocked level.
    /// </summary>
    int unlockLevelNum;
    public GameObject locked;
    /// <summary>
    /// True while the rate-us panel is scheduled or showing; Update reads it to decide what Escape
    /// does.
    /// </summary>
    bool isRateUS;
    public GameObject[] mapPages;

    // Use this for initialization
    void Start()
    {
        instance = this;
        mainCamera = Camera.main;
        source = mainCamera.GetComponent<AudioSource>();
        // A missing key reads as 0, so a first run stores 1 and the first level starts unlocked.
        if (PlayerPrefs.GetInt("UnlockedLevel") == 0)
        {
            PlayerPrefs.SetInt("UnlockedLevel", 1);
            unlockLevelNum = PlayerPrefs.GetInt("UnlockedLevel");
        }
        else
        {
            unlockLevelNum = PlayerPrefs.GetInt("UnlockedLevel");
        }
        // Progress past the last level (after finishing or skipping it) still shows the last button
        // as the highest unlocked one.
        unlockLevelNum = Mathf.Min(unlockLevelNum, levelButton.Length);
        unlockLevels(unlockLevelNum);

        // The panel can show at most once each time "ShowRateUsPanel" is set to 1, because the
        // flag is cleared below. With "RateUs" at 0 it always shows; with "RateUs" at 1 it shows
        // only on an even unlocked count, so 4 shows it and 5 does not.
        if (PlayerPrefs.GetInt("ShowRateUsPanel", 0) == 1)
        {
            if(PlayerPrefs.GetInt("RateUs", 0) == 0)
            {
                isRateUS = true;
                Invoke("RateUsPanelShow", 0.75f);
            }
            else if(PlayerPrefs.GetInt("RateUs", 0) == 1 && unlockLevelNum % 2 == 0)
            {
                isRateUS = true;
                Invoke("RateUsPanelShow", 0.75f);
            }
            PlayerPrefs.SetInt("ShowRateUsPanel", 0);
        }

        levelNum = 1;
        for (int i = 0; i < mapPages[0].transform.childCount; i++)
        {
            iTween.PunchScale(mapPages[0].transform.GetChild(i).gameObject, iTween.Hash("x", 1.2, "y", 1.2));
        }
        for (int i = 0; i < levelButton.Length; i++)
        {
            levelButton[i].GetComponent<BubbleFast>().enabled = false;
        }
        // Only the highest unlocked level pulses.
        levelButton[unlockLevelNum - 1].GetComponent<BubbleFast>().enabled = true;
    }
    /// <summary>
    /// GamePlay opens only when levelNum is not above the unlocked count. For example, with 3
    /// unlocked, level 3 loads, while level 4 shows the locked panel, which DisappearLocked hides
    /// after 2 seconds.
    /// </summary>
    void nextButtonFunction()
    {
        if (unlockLevelNum >= levelNum)
        {
            loading.SetActive(true);
            SceneManager.LoadScene("GamePlay");
        }
        else
        {
            locked.SetActive(true);
            iTween.PunchScale(locked, iTween.Hash("x", 1f, "y", 1f));
            Invoke("DisappearLocked", 2f);
        }
    }

    /// <summary>
    /// Hides the rate-us panel and writes back the stored "RateUs" value unchanged when it is 0 or
    /// 1. It then clears isRateUS so that Escape leaves the scene again.
    /// </summary>
    public void Later()
    {
        if (PlayerPrefs.GetInt("RateUs", 0) == 0)
        {
            PlayerPrefs.SetInt("RateUs", 0);
            rateUs.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("RateUs", 0) == 1)
        {
            PlayerPrefs.SetInt("RateUs", 1);
            rateUs.SetActive(false);
        }
        isRateUS = false;
    }

    void RateUsPanelShow()
    {
        rateUs.SetActive(true);
        // CancelInvoke drops any other pending call of this method.
        CancelInvoke("RateUsPanelShow");
    }
    void DisappearLocked()
    {
        locked.SetActive(false);
    }
    void unlockLevels(int num)
    {
        // Tints buttons 0 to num-1 white; the remaining buttons keep their scene colour.
        for (int i = 0; i < num; i++)
        {
            levelButton[i].GetComponent<Image>().color = Color.white;
        }
    }
    /// <summary>
    /// Steps back one page, stopping at 0, shows that page and punches the children of page 0.
    /// </summary>
    public void leftFun()
    {
        if (pageNo > 0)
        {
            pageNo--;
        }
        PageEnabled(pageNo);
        for (int i = 0; i < mapPages[0].transform.childCount; i++)
        {
            iTween.PunchScale(mapPages[0].transform.GetChild(i).gameObject, iTween.Hash("x", 1.2, "y", 1.2));
        }
    }
    /// <summary>
    /// pageNo can reach 2 here; PageEnabled then shows mapPages[2], but it sets the arrow buttons
    /// only for pages 0 and 1.
    /// </summary>
    public void RightFun()
    {
        if (pageNo < 2)
        {
            pageNo++;
        }
        PageEnabled(pageNo);
        for (int i = 0; i < mapPages[1].transform.childCount; i++)
        {
            iTween.PunchScale(mapPages[1].transform.GetChild(i).gameObject, iTween.Hash("x", 1.2, "y", 1.2));
        }
    }
    /// <summary>
    /// Hides every page and then shows mapPages[num]. The arrows are set from pageNo rather than
    /// num, so callers pass pageNo.
    /// </summary>
    public void PageEnabled(int num)
    {
        for (int i = 0; i < mapPages.Length; i++)
        {
            mapPages[i].SetActive(false);
        }
        if (pageNo == 1)
        {
            rightbtn.SetActive(false);
            leftbtn.SetActive(true);
        }
        if (pageNo == 0)
        {
            rightbtn.SetActive(true);
            leftbtn.SetActive(false);
        }
        mapPages[num].SetActive(true);
    }
    /// <summary>
    /// A level button calls this with its 1-based number. The number is stored under "Level" before
    /// the lock check, so it is saved even when the level stays locked.
    /// </summary>
    public void LoadLevel(int number)
    {
        ClickFun();
        levelNum = number;
        PlayerPrefs.SetInt("Level", levelNum);
        nextButtonFunction();

        ADController.instance.ShowAdMob();
    }
    public void BackButton()
    {
        ClickFun();
        loading.SetActive(true);
        SceneManager.LoadScene("Vehicle Selection");
        ADController.instance.ShowAdMob();
    }

    public void ClickFun()
    {
        source.PlayOneShot(click);
    }

    void Update()
    {
        // Escape first closes an open rate-us panel; only when no panel is flagged does it load
        // the Vehicle Selection scene.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isRateUS)
            {
                ClickFun();
                rateUs.SetActive(false);
                isRateUS = false;
            }
            else
            {
                ClickFun();
                SceneManager.LoadSceneAsync("Vehicle Selection");
            }
        }
    }
}
