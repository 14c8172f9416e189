/*
 * Remembers the passenger group whose member entered this trigger. GeneratePassenger then swaps
 * each member's enter behaviour for PassengerExitAI and releases the members one by one at this
 * object's position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PassengersControllingScript : MonoBehaviour
{
    [HideInInspector] public GameObject m_tempPassenger;
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Passengers")
        {
            // Stores the parent of the tagged collider, which is the whole group;
            // GeneratePassenger needs this to be set first.
            m_tempPassenger = other.transform.parent.gameObject;
        }
    }

    public void GeneratePassenger()
    {
        for (int i = 0; i < m_tempPassenger.transform.childCount; i++)
        {
            Destroy(m_tempPassenger.transform.GetChild(i).GetComponent<PassengerEnterAI>());
            m_tempPassenger.transform.GetChild(i).gameObject.AddComponent<PassengerExitAI>();
            // One coroutine starts per child, so a group of n children runs n of these coroutines
            // over the same children.
            StartCoroutine(WaitForPassengerGeneration());
        }
    }

    IEnumerator WaitForPassengerGeneration()
    {
        for (int i = 0; i < m_tempPassenger.transform.childCount; i++)
        {
            m_tempPassenger.transform.GetChild(i).position = transform.position;
            m_tempPassenger.transform.GetChild(i).gameObject.SetActive(true);

            // Members appear two seconds apart, so three children appear at 0, 2 and 4 seconds.
            yield return new WaitForSeconds(2f);
        }
    }
}
