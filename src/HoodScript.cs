/*
 * Drives a gameplay round: a level clock, a fuel gauge, a countdown for each picked-up passenger,
 * and the pause, exit and skip panels. setLevelValues sets the clock and passenger count from the
 * Level key. gameCalculation runs every frame to tick the timers and decide how the round ends.
 * Each ending writes Earning, Time and the GameOver result to PlayerPrefs, then loads the Game
 * Over scene, which reads them. It shares GameManager's passenger list and index and reads
 * RayCastControllerScript's delivered count. The public flags picDone and endPosition start the
 * passenger countdown and request a completion.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HoodScript : MonoBehaviour
{
    public GameObject pauseMenu, loading, fuel, goodJobImage, missCompleteImage, fuellow, dollarSign, passengerMissed, missionFailed, exitPanel, skipPanel;

    public Text timeText;
    public Text passengerDropTime;
    public Text passengerEarning;

    [HideInInspector]
    public int totalPassengers;
    [HideInInspector]
    public float levelTime;
    /// <summary>
    /// Seconds left to deliver the current passenger. It counts down only while picDone is true.
    /// </summary>
    [HideInInspector]
    public float passengerTime;
    [HideInInspector]
    public bool isPause;
    [HideInInspector]
    public bool gameOver;
    [HideInInspector]
    public bool endPosition;
    [HideInInspector]
    public bool picDone;
    [HideInInspector]
    public bool isSkip;
    /// <summary>
    /// Seconds left in the level. setLevelValues overwrites it, and it drops by scaled delta time
    /// each frame while not paused.
    /// </summary>
    [HideInInspector]
    public float mytime;
    [HideInInspector]
    public float timeBarValue;
    [HideInInspector]
    public float totalTime;
    [HideInInspector]
    public int earning;

    float amount;
    TimeSpan remainTime;

    public static HoodScript instance;
    public static int passengersDroped;
    public AudioClip buttonclick, screemEffect, dollarEffect, hornEffect;
    public AudioSource source;
    RayCastControllerScript raycastObj;
    GameManager gameManagerObj;
    public AudioSource timeWarningClip;
    GameObject allSounds;
    void Awake()
    {        

    }
    // Use this for initialization
    void Start()
    {
        instance = this;
        passengersDroped = 0;
        remainTime = TimeSpan.FromSeconds(mytime);
        AudioListener.volume = 1f;        
        gameManagerObj = FindObjectOfType<GameManager>();
        raycastObj = FindObjectOfType<RayCastControllerScript>();
        Time.timeScale = 1;
        // Runs before totalTime is copied, so totalTime holds the level's full time, for example
        // 300 seconds for level 1.
        setLevelValues();
        totalTime = mytime;
        timeBarValue = 1;
      
		allSounds = GameObject.Find ("All Audio Sources");
		ADController.instance.ShowAdMob ();
    }

    // Update is called once per frame
    void Update()
    {
        remainTime = TimeSpan.FromSeconds(mytime);
        gameCalculation();
    
        if (remainTime > TimeSpan.FromSeconds(60))
        {
            // TimeSpan text is hh:mm:ss with optional fractions. For 299.5 seconds it is
            // 00:04:59.5000000, and Substring(4, 4) keeps 4:59.
            timeText.text = " " + remainTime.ToString().Substring(4, 4);
        }
        else
        {
            // For 45.2 seconds the text is 00:00:45.2000000, and Substring(6, 2) keeps 45.
            timeText.text = " " + remainTime.ToString().Substring(6, 2) + " Sec";
        }
        // Escape while not paused opens the exit panel without setting isPause. Escape while
        // paused resumes instead.
        if (Input.GetKeyDown(KeyCode.Escape) && !isPause)
        {
            ClickFun();
			allSounds.SetActive(false);
			// A near-zero time scale rather than zero, so scaled timers advance about a thousand
			// times slower.
			Time.timeScale = 0.001f;
            exitPanel.SetActive(true);
        }
        else if(Input.GetKeyDown(KeyCode.Escape)&&isPause)
        {
            ClickFun();
            ResumeFun();
        }
        else if(Input.GetKeyDown(KeyCode.Escape) && isSkip)
        {
            Time.timeScale = 0.001f;
            skipPanel.SetActive(false);
            isSkip = false;
            ClickFun();
        }
    }


    public void YesFun()
    {
        Time.timeScale = 1;
        SceneManager.LoadSceneAsync("Vehicle Selection");
    }
    public void gameCalculation()
    {
        if (!isPause)
        {
            passengerEarning.text = "$ " + PlayerPrefs.GetInt("Earning");
            if (picDone)
            {
                passengerTime = passengerTime - Time.deltaTime;
                // The cast truncates, so 10.9 seconds shows as 10.
                passengerDropTime.transform.GetChild(0).GetComponent<Text>().text = (int)passengerTime + " sec";

                // Below 11 seconds, the countdown text turns red and pulses in scale until
                // ResetPassengerTimeText stops the tween.
                if (passengerTime < 11)
                {

                    iTween.ScaleTo(passengerDropTime.transform.GetChild(0).gameObject, iTween.Hash("x", 1.5f, "y", 1.5f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
                    passengerDropTime.transform.GetChild(0).GetComponent<Text>().color = Color.red;

                    if (passengerTime <= 0)
                    {
                        // The missed banner slides in local space to x 0, then after a
                        // three-second delay back out to -1000.
                        iTween.MoveTo(passengerMissed, iTween.Hash("x", 0f, "easetype", iTween.EaseType.easeInOutBounce, "looptype", iTween.LoopType.none, "islocal", true));
                        iTween.MoveTo(passengerMissed, iTween.Hash("x", -1000f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "islocal", true, "delay", 3f));
                        // Shows the next passenger while any are left. At the last one, the level
                        // completes if raycastObj reports at least one passenger or as many as
                        // totalPassengers; otherwise gameOver is flagged.
                        if (gameManagerObj.tempNum != gameManagerObj.childPassengers.Count - 1)
                        {
                            gameManagerObj.tempNum++;
                            gameManagerObj.childPassengers[gameManagerObj.tempNum].SetActive(true);

                        }
                        else if (gameManagerObj.tempNum == gameManagerObj.childPassengers.Count - 1)
                        {
                            if (raycastObj.currentPassengers == totalPassengers || raycastObj.currentPassengers>=1)
                            {
                                raycastObj.LevelCompleteCoroutine();
                            }
                            else
                            {
                                gameOver = true;
                            }                            
                        }
                        // Three seconds later, DisableCurrentChild hides the passenger at index
                        // tempNum - 1 as it stands then.
                        Invoke("DisableCurrentChild", 3);
                        ResetPassengerTimeText();
                        passengerDropTime.gameObject.SetActive(false);
                        // Clearing picDone stops this countdown until a pickup sets it again.
                        picDone = false;
                    }
                }
            }
            mytime = mytime - Time.deltaTime;
            // The gauge drops 0.00008 per frame, not per second. A full fill of 1 lasts 12,500
            // frames, about 208 seconds at 60 frames per second.
            amount = fuel.GetComponent<Image>().fillAmount -= 0.00008f;

            if (amount <= 0)
            {
                // Running out of fuel ends the round as a crash with no earnings.
                PlayerPrefs.SetInt("Earning", 0);
                PlayerPrefs.SetInt("Time", (int)mytime);
                PlayerPrefs.SetString("GameOver", "Crash");
                SceneManager.LoadScene("Game Over");
            }
        }
        // Checked before the clock below, so an endPosition raised by the time-out takes effect on
        // the next frame.
        if (endPosition)
        {
            PlayerPrefs.SetInt("Time", (int)mytime);
            PlayerPrefs.SetString("GameOver", "LevelComplete");
            SceneManager.LoadScene("Game Over");
            endPosition = false;
        }
        if (mytime <= 11)
        {
            timeText.color = Color.red;
            timeText.GetComponent<bubbleEffect>().enabled = true;
            timeWarningClip.gameObject.SetActive(true);
            if (mytime <= 0)
            {
                
                // At zero, the level still counts as complete if at least one passenger was
                // delivered. Otherwise it ends as time up with no earnings.
                if (raycastObj.currentPassengers >=1)
                {
                    endPosition = true;
                }
                else
                {
                    PlayerPrefs.SetInt("Earning", 0);
                    PlayerPrefs.SetInt("Time", (int)mytime);
                    PlayerPrefs.SetString("GameOver", "TimeUp");
                    SceneManager.LoadScene("Game Over");
                }
            }
        }
        if (gameOver)
        {
            PlayerPrefs.SetInt("Earning", 0);
            PlayerPrefs.SetInt("Time", (int)mytime);
            PlayerPrefs.SetString("GameOver", "Crash");
            SceneManager.LoadScene("Game Over");
            gameOver = false;
        }
    }


    public void No()
    {
		allSounds.SetActive(true);
        ClickFun();
		Time.timeScale = 1;
        exitPanel.SetActive(false);
		Camera.main.GetComponent<AudioSource>().mute = false;
		isPause = false;
    }
    
    public void pauseFunction()
    {
		allSounds.SetActive (false);
		ClickFun();
        Time.timeScale =0.001f;
        isPause = true;
        pauseMenu.SetActive(true);
		Camera.main.GetComponent<AudioSource>().mute = true;
		ADController.instance.ShowUnityAd ();
    }

    void setLevelValues()
    {
        // Each round starts Earning at 0, and the Game Over scene adds it to TotalEarning.
        PlayerPrefs.SetInt("Earning", 0);
        // Levels outside 1 to 10 keep the inspector value of mytime and leave totalPassengers
        // unchanged.
        switch (PlayerPrefs.GetInt("Level"))
        {
            case 1:
                mytime = 300;
                totalPassengers = 2;
                break;
            case 2:
                mytime = 350;
                totalPassengers = 1;
                break;
            case 3:
                mytime = 350;
                totalPassengers = 1;
                break;
            case 4:
                mytime = 400;
                totalPassengers = 2;
                break;
            case 5:
                mytime = 400;
                totalPassengers = 2;
                break;
            case 6:
                mytime = 400;
                totalPassengers = 2;
                break;
            case 7:
                mytime = 450;
                totalPassengers = 3;
                break;
            case 8:
                mytime = 450;
                totalPassengers = 3;
                break;
            case 9:
                mytime = 450;
                totalPassengers = 3;
                break;
            case 10:
                mytime = 450;
                totalPassengers = 4;
                break;
        }
    }
    public void MenuFun()
    {        
        ClickFun();
        loading.SetActive(true);
        SceneManager.LoadScene("Vehicle Selection");
    }
    public void RestartFun()
    {        
        ClickFun();
		Time.timeScale = 1;
        loading.SetActive(true);
		// The scene reloads after two seconds. Time scale is restored first, because
		// WaitForSeconds uses scaled time.
		StartCoroutine(waitforLevelLoad());
    }
   
    public void ResumeFun()
    {
		allSounds.SetActive (true);
		ClickFun();
        Time.timeScale = 1;
        pauseMenu.SetActive(false);
		Camera.main.GetComponent<AudioSource>().mute = false;
		isPause = false;
    }
    public void LevelSkip()
    {     
		// Setting isPause freezes the passenger timer, clock and fuel in gameCalculation while the
		// skip panel is open.
		Time.timeScale = 0.001f;
		isPause = true;
        skipPanel.SetActive(true);
        isSkip = true;
        ClickFun();
    }
    public void LaterSkipbtn()
    {
		skipPanel.SetActive(false);
        Time.timeScale = 1;
        isPause = false;
    }
    public void SkipLevelbtn()
    {
        ClickFun();
        Time.timeScale = 1;
        // A skip earns nothing.
        PlayerPrefs.SetInt("Earning", 0);
        PlayerPrefs.SetInt("Time", (int)mytime);
        PlayerPrefs.SetString("GameOver", "LevelSkipped");
        SceneManager.LoadScene("Game Over");
    }
	/// <summary>
	/// Reports a completion directly, keeping whatever Earning the round holds.
	/// </summary>
	public void LaterRatebtn()
	{
		loading.SetActive(true);
		PlayerPrefs.SetInt("Time", (int)mytime);
		PlayerPrefs.SetString("GameOver", "LevelComplete");
		SceneManager.LoadScene("Game Over");
		endPosition = false;
	}
    IEnumerator waitforLevelLoad()
    {
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("GamePlay");
        StopCoroutine(waitforLevelLoad());
    }
    void DisableCurrentChild()
    {
        gameManagerObj.childPassengers[gameManagerObj.tempNum - 1].SetActive(false);
    }
    public void HornFun()
    {
        source.PlayOneShot(hornEffect, 1f);
    }
    public void DollarFun()
    {
        source.PlayOneShot(dollarEffect, 1f);
    }

    void ClickFun()
    {
        source.PlayOneShot(buttonclick, 1f);
    }

    public void ResetPassengerTimeText()
    {
        // reset color to green
        passengerDropTime.transform.GetChild(0).GetComponent<Text>().color = Color.green;
        // reset scale
        passengerDropTime.transform.GetChild(0).localScale = Vector3.one;
        // stop iTween Effect on text
        iTween.Stop(passengerDropTime.transform.GetChild(0).gameObject);
    }
    void Wait()
    {
        gameOver = true;
    }
}
