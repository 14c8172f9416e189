using UnityEngine;

/// <summary>
/// A quicker pulse (0.88x, 0.3 seconds a half) that restarts on every enable and stops on disable.
/// </summary>
public class BubbleFast : MonoBehaviour
{
    private int id1, id2;
    Vector3 restScale;
    void Awake()
    {
        restScale = transform.localScale;
    }
    void OnEnable()
    {
        bubbleEffect1();
    }

    void bubbleEffect1()
    {
        id1 = LeanTween.scale(gameObject, gameObject.GetComponent<RectTransform>().localScale * 0.88f, 0.3f).setEase(LeanTweenType.easeInOutSine).setOnComplete(bubbleEffect2).setIgnoreTimeScale(true).id;
    }

    void bubbleEffect2()
    {
        id2 = LeanTween.scale(gameObject, gameObject.GetComponent<RectTransform>().localScale * 1.1363636f, 0.3f).setEase(LeanTweenType.easeInOutSine).setOnComplete(bubbleEffect1).setIgnoreTimeScale(true).id;
    }

    void OnDisable()
    {
        LeanTween.cancel(id1);
        LeanTween.cancel(id2);
        transform.localScale = restScale;
    }
}
