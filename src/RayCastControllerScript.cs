/*
 * Casts a ray straight down every frame and reacts to what the vehicle stands on. Over an aligned
 * "Parking" collider it starts boarding: it flags hoodObj, lets every PassengerEnterAI walk in,
 * enables the stop's end position and holds the vehicle still for 7 seconds. Over an aligned
 * "EndPoint" it drops the passengers and adds 100 to "Earning". It then either finishes the level
 * or activates the next group in GameManager.childPassengers, tracked by tempNum.
 * LeaveForDestination releases the hold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RayCastControllerScript : MonoBehaviour
{
    float angle;
    HoodScript hoodObj;
    GameManager gameManagerObj;

    /// <summary>
    /// Counts drops made; it is raised once for each EndPoint reached.
    /// </summary>
    [HideInInspector] public int currentPassengers;
    private void Start()
    {
        gameManagerObj = FindObjectOfType<GameManager>();
        hoodObj = FindObjectOfType<HoodScript>();
    }

    private void Update()
    {
            RaycastHit hit;
            if (Physics.Raycast(transform.position, -Vector3.up, out hit))
            {
                Debug.DrawLine(transform.position, hit.point, Color.red);
                if (hit.collider.tag == "Parking")
                {
                    // Vector3.Angle is unsigned, so any facing within 10 degrees either side of
                    // the spot's forward counts; a reversed vehicle at about 180 degrees does not.
                    angle = Vector3.Angle(hit.transform.forward, transform.forward);
                    if (angle < 10)
                    {
                        hoodObj.picDone = true;
                        // Sets passengerTime to 80 when mytime is above it, and otherwise to
                        // mytime. For example, mytime 95 with passengerTime 60 gives 80, while
                        // mytime 40 gives 40.
                        hoodObj.passengerTime = hoodObj.mytime > hoodObj.passengerTime ? 80 : hoodObj.mytime;
                        PassengerEnterAI.isBusArrive = true;
                    hoodObj.passengerDropTime.gameObject.SetActive(true);
                    EnableEndPositions(hit.collider.transform.parent);
                    // Disabling the hit collider keeps this branch from firing again on later
                    // frames.
                    hit.collider.gameObject.SetActive(false);
                    // The vehicle becomes a kinematic trigger so it stays put while passengers
                    // board; LeaveForDestination reverts both settings after 7 seconds.
                    GetComponentInParent<BoxCollider>().isTrigger = true;
                        GetComponentInParent<Rigidbody>().isKinematic = true;
                        Invoke("LeaveForDestination", 7f);

                    }
                }
                if (hit.collider.tag == "EndPoint")
                {
                    angle = Vector3.Angle(hit.transform.forward, transform.forward);
                    if (angle < 10)
                    {
                    GetComponentInParent<BoxCollider>().isTrigger = true;
                    hoodObj.picDone = false;
                        hoodObj.passengerTime = hoodObj.mytime > hoodObj.passengerTime ? 80 : hoodObj.mytime;
                        hoodObj.passengerDropTime.transform.GetChild(0).GetComponent<Text>().text = "00:00 sec";
                    currentPassengers++;
                        ActivitiesOnPassengerDrop();
                    hit.collider.gameObject.SetActive(false);
                        // Sends the remembered group back out through PassengersControllingScript,
                        // so the group must already have been recorded by its trigger.
                        transform.parent.GetComponentInChildren<PassengersControllingScript>().GeneratePassenger();
                        GetComponentInParent<Rigidbody>().isKinematic = true;
                        hoodObj.ResetPassengerTimeText();
                        Invoke("LeaveForDestination", 7f);
                    }
                }
        }
    }

    void LeaveForDestination()
    {
        GetComponentInParent<Rigidbody>().isKinematic = false; 
        GetComponentInParent<BoxCollider>().isTrigger = false;
    }
    public void ActivitiesOnPassengerDrop()
    {
        hoodObj.DollarFun();
        HoodScript.passengersDroped++;
        PlayerPrefs.SetInt("Earning", PlayerPrefs.GetInt("Earning") + 100);
        iTween.MoveTo(hoodObj.dollarSign, iTween.Hash("y", 0, "easetype", iTween.EaseType.easeInOutBounce, "looptype", iTween.LoopType.none, "islocal", true));
        iTween.MoveTo(hoodObj.dollarSign, iTween.Hash("y", -1000, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "islocal", true, "delay", 2f));
        // A tempNum at the last index means the final group was just delivered.
        if (gameManagerObj.tempNum == (gameManagerObj.childPassengers.Count - 1))
        {
            // When this is reached from Update, currentPassengers is already at least 1, so the
            // level completes.
            if (currentPassengers == hoodObj.totalPassengers || currentPassengers >= 1)
            {
                LevelCompleteCoroutine();
            }
            else
            {
                hoodObj.gameOver = true;
            }
        }
        else
        {
            // Otherwise the next group activates at once. DisableCurrentChild hides the previous
            // group 3 seconds later, reading tempNum - 1 after the increment.
            Invoke("GoodJobFun", 3);
            gameManagerObj.tempNum++;
            gameManagerObj.childPassengers[gameManagerObj.tempNum].SetActive(true);
            Invoke("DisableCurrentChild", 3);
        }
    }
    private void EnableEndPositions(Transform obj)
    {
        // Expects the stop's third child to be its end position.
        obj.GetChild(2).gameObject.SetActive(true);
    }
    void DisableCurrentChild()
    {
        gameManagerObj.childPassengers[gameManagerObj.tempNum - 1].SetActive(false);
    }
    void GoodJobFun()
    {
        iTween.MoveTo(hoodObj.goodJobImage, iTween.Hash("x", 0, "easetype", iTween.EaseType.easeInOutBounce, "looptype", iTween.LoopType.none, "islocal", true));
        iTween.MoveTo(hoodObj.goodJobImage, iTween.Hash("x", -1000, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "islocal", true, "delay", 2f));
    }



    /// <summary>
    /// Starts the delayed completion and saves the running drop total under "Passenger" straight
    /// away.
    /// </summary>
    public void LevelCompleteCoroutine()
    {
        StartCoroutine(WaitForLevelComplete());
        PlayerPrefs.SetInt("Passenger",HoodScript.passengersDroped);
    }

    /// <summary>
    /// Slides the completion image in after two seconds, then sets hoodObj.endPosition three
    /// seconds after that.
    /// </summary>
    IEnumerator WaitForLevelComplete()
    {
        yield return new WaitForSeconds(2f);
        iTween.MoveTo(hoodObj.missCompleteImage, iTween.Hash("x", 0, "easetype", iTween.EaseType.easeInOutBounce, "looptype", iTween.LoopType.none, "islocal", true));
        yield return new WaitForSeconds(3f);
        hoodObj.endPosition = true;
        StopCoroutine(WaitForLevelComplete());
    }
}
