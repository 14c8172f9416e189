/*
 * Loads the Vehicle Selection scene asynchronously 0.1 seconds after start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
    void Start()
    {
        Invoke("Wait", 0.1f);
    }
    void Wait()
    {
        SceneManager.LoadSceneAsync("Vehicle Selection");
    }
}
