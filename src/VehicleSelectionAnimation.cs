/*
 * After a 0.2 second wait, moves each contents element to (0, 65, 0) with an elastic ease over 0.8
 * seconds, even while time is paused. More and Rate open store pages.
 */
using System.Collections;
using UnityEngine;

public class VehicleSelectionAnimation : MonoBehaviour
{
    public GameObject[] contents;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < contents.Length; i++)
        {
            LeanTween.move(contents[i].GetComponent<RectTransform>(), new Vector3(0, 65, 0), 0.8f).setEaseOutElastic().setIgnoreTimeScale(true);
        }
    }

    public void More()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Publisher");
    }

    public void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.transitgame");
    }
}
