/*
 * Shows the result screen that gameplay requests through the GameOver PlayerPrefs key, which holds
 * LevelComplete, TimeUp, LevelSkipped or Crash. Completing or skipping the highest unlocked level
 * raises UnlockedLevel by one. On every visit, the round's Earning is added to TotalEarning. Level
 * 10 is treated as the last level, so completing it hides the next button. The remaining buttons
 * load level selection, the gameplay scene or vehicle selection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{
    public GameObject crash, timeUp, levelComplete,   loading, nextButton, levelSkippedpanel;
    public Text totalEarningTxt, timeTxt,levelskiptext,levelNum;
	public AudioClip levelCompleteClip,clip;
	AudioSource source;
    int levelpref;
    int totalEarning;

	void Awake()
	{
		source = GetComponent<AudioSource> ();
		source.playOnAwake = false;
		levelpref = PlayerPrefs.GetInt("Level");
	}
	void Start()
    {
		AudioListener.volume = 1f;
		Time.timeScale = 1;
		if (PlayerPrefs.GetString("GameOver") == "LevelComplete")
        {             
			source.PlayOneShot (levelCompleteClip,1f);	
			// Replaying an earlier level leaves progress alone. Only finishing the level equal to
			// UnlockedLevel opens the next one.
			if (PlayerPrefs.GetInt("UnlockedLevel") == PlayerPrefs.GetInt("Level"))
			{
				PlayerPrefs.SetInt("UnlockedLevel", PlayerPrefs.GetInt("UnlockedLevel") + 1); 
			}
			if (PlayerPrefs.GetInt("Level") < 10) {
				nextButton.GetComponent<Image> ().color = Color.white;
				nextButton.GetComponent<Button> ().interactable = true;
				nextButton.GetComponent<bubbleEffect> ().enabled = true;
				levelComplete.SetActive (true);
			}
			if (PlayerPrefs.GetInt("Level") == 10)
			{
				levelComplete.SetActive(true);
				nextButton.SetActive(false);
			}

        }
        if (PlayerPrefs.GetString("GameOver") == "TimeUp")
        {
            timeUp.SetActive(true);
       
        }
        if (PlayerPrefs.GetString("GameOver") == "LevelSkipped")
        {
            levelSkippedpanel.SetActive(true);
            levelskiptext.text = "You have skiped level# "+ levelpref;
			// As with a completion, only skipping the highest unlocked level advances progress.
			if (PlayerPrefs.GetInt("UnlockedLevel") == PlayerPrefs.GetInt("Level"))
				PlayerPrefs.SetInt ("UnlockedLevel",PlayerPrefs.GetInt("UnlockedLevel")+1);

        }
        if (PlayerPrefs.GetString("GameOver") == "Crash")
        {
            crash.SetActive(true);

        }
        // HoodScript sets Earning to 0 before loading this scene for a crash, time up or skip, so
        // those add nothing. A total of 1200 plus 300 earned stores 1500.
        totalEarning = PlayerPrefs.GetInt("TotalEarning") + PlayerPrefs.GetInt("Earning");
        PlayerPrefs.SetInt("TotalEarning", totalEarning);
        timeTxt.text = " " + PlayerPrefs.GetInt("Time") + " Sec";
        totalEarningTxt.text = "$ " + PlayerPrefs.GetInt("Earning");

		ADController.instance.ShowUnityAd ();
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
			Click ();
			SceneManager.LoadScene("Level Selection");
		}
    }

    public void NextBtnFun()
    {
        Click();
        if (PlayerPrefs.GetInt("Level")<10)
        {
			loading.SetActive (true);
			SceneManager.LoadScene ("Level Selection");
			// LoadScene takes effect in the next frame, so this key is still written after the
			// call.
			PlayerPrefs.SetInt ("ShowRateUsPanel", 1);
        }		
    }

    public void RestartBtnFun()
    {
        Click();
		loading.SetActive (true);
		SceneManager.LoadScene ("GamePlay");
    }
    public void HomeBtnFun()
    {        
        Click();
		loading.SetActive (true);
		SceneManager.LoadScene("Vehicle Selection");
		ADController.instance.ShowFaceBookAds ();
    }

	void Click()
	{
		source.PlayOneShot (clip, 1f);
	}

	public void Rate()
	{
		Click ();
		loading.SetActive (true);
		Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
	}
}
