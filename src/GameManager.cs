/*
 * Places the chosen car and sets up the current level's passengers when the gameplay scene loads.
 * The children of spawnPoint and parkingPoint are paired by index, one pair per level, and the
 * one-based Level key picks the pair. The car moves to that spawn point, and only that parking
 * point stays active. The parking point's children become the passenger list, all hidden. Start
 * shows the first passenger, and tempNum is the index HoodScript advances to show the next.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
	public GameObject parkingPoint, spawnPoint;
	public GameObject[] vehicles;

	[HideInInspector]
	public GameObject Vehicle;
    [HideInInspector]
    public List<GameObject> childPassengers = new List<GameObject>();

    List<GameObject> parkingPoints = new List<GameObject>();
    List<GameObject> spawnPoints = new List<GameObject>();
  
    [HideInInspector]
	public int tempNum;
	int levelpref;
	GameObject currentLevel;

    void Awake()
    {
		levelpref = PlayerPrefs.GetInt ("Level");          
        for (int i = 0; i < spawnPoint.transform.childCount; i++)
        {
            spawnPoints.Add(spawnPoint.transform.GetChild(i).gameObject);
            // parkingPoint needs at least as many children as spawnPoint, because both are read
            // with the same index.
            parkingPoints.Add(parkingPoint.transform.GetChild(i).gameObject);
        }
			
		// Only Vehicle values 1 to 4 select a car; any other value leaves Vehicle null and the
		// next line throws.
		if (PlayerPrefs.GetInt ("Vehicle") ==1) {
			Vehicle = vehicles[0];
			Vehicle.SetActive (true);
		} 
		else if (PlayerPrefs.GetInt ("Vehicle") ==2) {
			Vehicle = vehicles[1];
			Vehicle.SetActive (true);
		}
		else if (PlayerPrefs.GetInt ("Vehicle") ==3) {
			Vehicle = vehicles[2];
			Vehicle.SetActive (true);
		}
		else if (PlayerPrefs.GetInt ("Vehicle") ==4) {
			Vehicle = vehicles[3];
			Vehicle.SetActive (true);
		}


        // Level must lie between 1 and the number of spawn points. For example, Level 3 uses child
        // index 2.
        Vehicle.transform.position = spawnPoints[levelpref - 1].transform.position;                
        Vehicle.transform.rotation = spawnPoints[levelpref - 1].transform.rotation;
        for (int i= 0; i<parkingPoints.Count; i++)
        {
            parkingPoints[i].SetActive(false);
        }

        parkingPoints[levelpref - 1].SetActive(true);
        currentLevel = parkingPoints[levelpref - 1];
        for (int i = 0; i < currentLevel.transform.childCount; i++)
        {
            childPassengers.Add(currentLevel.transform.GetChild(i).gameObject);
            childPassengers[i].SetActive(false);
        }
    }
    void Start()
    {
        tempNum = 0;    
        childPassengers[tempNum].SetActive(true);
    }


    
}
