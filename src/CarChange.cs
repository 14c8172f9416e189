/*
 * Runs the car selection screen. The left and right buttons cycle through carList and show only
 * the selected car with its matching spec and price panels. The next button either buys a locked
 * car or saves the choice and loads level selection. Money and ownership live in PlayerPrefs:
 * TotalEarning holds the cash, and Vehicle1 to Vehicle4 hold 1 once a car is owned. Update
 * recomputes isLocked for the selected index every frame, and NextBtnFun reads it to choose
 * between buying and continuing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CarChange : MonoBehaviour
{
    /// <summary>
    /// True when the selected car is not owned. setLocks rebuilds it every frame, so a value set
    /// elsewhere lasts only until the next Update.
    /// </summary>
    bool isLocked;
    public Text totalEarningTxt;
    public int activeObjectIdx;
    public GameObject rightButton, leftButton,exitdlg;
    public GameObject[] carList;
    /// <summary>
    /// Prices of the cars at indices 1, 2 and 3. Index 0 has no price because Start marks it owned.
    /// </summary>
    public int Vehicle2Price, Vehicle3Price, Vehicle4Price;
    public GameObject insuficientCash;

    public Transform[] Car_Specs;
    public Transform[] Car_Prices;
    public GameObject loading;
    public AudioClip click;

	AudioSource source;

    void Awake()
    {
		// Button clicks play through the main camera's AudioSource, so the camera must carry one
		// before Awake runs.
		source = Camera.main.GetComponent<AudioSource> ();
    }
    void PlaySound()
    {
		source.PlayOneShot (click, 1f);
    }
    void Start()
    {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Time.timeScale = 1;
        isLocked = false;

        totalEarningTxt.text = " $ " + PlayerPrefs.GetInt("TotalEarning");

        
        // Marks the first car as owned on every visit, so index 0 can always be chosen without
        // buying.
        PlayerPrefs.SetInt("Vehicle1", 1);
       
    }

    // Update is called once per frame
    void Update()
    {
		// Redrawn every frame, so a purchase made by unlockFunction shows the reduced cash at
		// once.
		totalEarningTxt.text = "$ "+PlayerPrefs.GetInt ("TotalEarning");
        // With four cars, index 0 hides the left button, index 3 hides the right one, and any
        // index in between shows both.
        setLeftRightButtons(activeObjectIdx, 0, carList.Length-1);

        setLocks();

		if (Input.GetKey (KeyCode.Escape)) {
			exitdlg.SetActive (true);
		}
    }
	/// <summary>
	/// ////////////////////  Quit App ///////////////
	/// </summary>
	public void No()
	{
		exitdlg.SetActive (false);
	}
	public void Yes()
	{

		Application.Quit ();
		exitdlg.SetActive (false);
	}
    public void LeftFun()
    {
        PlaySound();
        // Wraps from the first car to the last: with four cars, index 0 becomes 3.
        activeObjectIdx--;
        if (activeObjectIdx<0)
        {

            activeObjectIdx = carList.Length - 1;
        }
        // Hides every car first, so exactly the selected one stays visible.
        setAllGameObjectFalse(carList);
        setGameObjectActive(carList, activeObjectIdx);
    }
    public void RightFun()
    {
        PlaySound();
        activeObjectIdx++;
        if (activeObjectIdx >= carList.Length)
        {
            activeObjectIdx = 0;
        }
        setAllGameObjectFalse(carList);
        setGameObjectActive(carList, activeObjectIdx);
    }


    void setLeftRightButtons(int number, int min, int max)
    {
        // With a single car, min equals max, so the last check runs after the second and leaves
        // left shown and right hidden.
        if (number != min && number != max)
        {
            rightButton.SetActive(true);
            leftButton.SetActive(true);
        }
        if (number == min)
        {
            leftButton.SetActive(false);
            rightButton.SetActive(true);
        }
        if (number == max)
        {
            rightButton.SetActive(false);
            leftButton.SetActive(true);
        }
    }

    void showDialogs()
    {
        // Buys only when the selected car is unowned and the cash covers its price. Every other
        // case, including index 0, shows the insufficient cash popup.
        if (activeObjectIdx == 1 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle2Price && PlayerPrefs.GetInt("Vehicle2") == 0)
        {
            unlockFunction();
            
        }
        else if (activeObjectIdx == 2 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle3Price && PlayerPrefs.GetInt("Vehicle3") == 0)
        {
            unlockFunction();
        }
        else if (activeObjectIdx == 3 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle4Price && PlayerPrefs.GetInt("Vehicle4") == 0)
        {
            unlockFunction();
        }
        else
        {
            insuficientCash.SetActive(true);
            // The popup gets a scale punch and is hidden two seconds later by
            // DisappearInsufficientCash.
            iTween.PunchScale(insuficientCash, iTween.Hash("x", 1f, "y", 1f));
            Invoke("DisappearInsufficientCash", 2f);
         }
    }
    void unlockFunction()
    {
        if (activeObjectIdx == 1 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle2Price)
        {
            // For example, a TotalEarning of 5000 with a Vehicle2Price of 3000 leaves 2000 and
            // sets Vehicle2 to 1.
            PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - Vehicle2Price);
            PlayerPrefs.SetInt("Vehicle2", 1);
            isLocked = true;
        }
        if (activeObjectIdx == 2 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle3Price)
        {
            PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - Vehicle3Price);
            PlayerPrefs.SetInt("Vehicle3", 1);
            isLocked = true;
        }
        if (activeObjectIdx == 3 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle4Price)
        {
            PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - Vehicle4Price);
            PlayerPrefs.SetInt("Vehicle4", 1);
            isLocked = true;
        }

    }

    void setLocks()
    {
        // Only indices 0 to 2 are checked, so any other index leaves isLocked false.
        isLocked = false;
        if (activeObjectIdx == 0 && PlayerPrefs.GetInt("Vehicle1") == 0)
        {
            isLocked = true;
        }
        if (activeObjectIdx == 1 && PlayerPrefs.GetInt("Vehicle2") == 0)
        {
            isLocked = true;
        }
        if (activeObjectIdx == 2 && PlayerPrefs.GetInt("Vehicle3") == 0)
        {
            isLocked = true;
        }
    }

    void setAllGameObjectFalse(GameObject[] mlist)
    {
        // Car_Specs and Car_Prices are indexed in step with mlist, so each needs at least as many
        // entries.
        for (int i = 0; i < mlist.Length; i++)
        {
            mlist[i].SetActive(false);
            Car_Specs[i].gameObject.SetActive(false);
            Car_Prices[i].gameObject.SetActive(false);
        }
    }
    void setGameObjectActive(GameObject[] mlist, int n)
    {
            Car_Prices[n].gameObject.SetActive(true);

            Car_Specs[n].gameObject.SetActive(true);
            mlist[n].SetActive(true);
    }

    public void UnlockYesFun()
    {
        PlaySound();
        unlockFunction ();
    }
    public void NextBtnFun()
    {  
		PlaySound ();
        if (isLocked)
        {
            showDialogs();
        }
        else
        {
			loading.SetActive (true);
            // Stored one-based. GameManager maps 1 to 4 back onto vehicles[0] to vehicles[3].
            PlayerPrefs.SetInt("Vehicle", activeObjectIdx + 1);
           
			SceneManager.LoadScene("Level Selection");
        }
		// Runs in both branches, after a purchase attempt as well as on the way to level
		// selection.
		ADController.instance.ShowAdMob ();
    }

    public void QuitFun()
    {
        PlaySound();
        Application.Quit();
    }
    public void BuyFun()
    {        
		PlaySound ();
  
    }
    void DisappearInsufficientCash()
    {
        insuficientCash.SetActive(false);
    }
}
