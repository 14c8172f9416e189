// Stand-in for the engine's UI, UI events and scene manager, not the engine: what the scripts set is
// kept for the host to read, a button's onClick calls what the scene wired to it, and a scene load
// is handed to Engine for the end of the frame.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke()
        {
            foreach (var call in calls.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { public float fillAmount = 1; }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.next = sceneName;
        public static void LoadSceneAsync(string sceneName) => Engine.next = sceneName;
    }
}
