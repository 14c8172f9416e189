/*
 * Pulses the object forever by chaining two scale tweens, each of which starts the other when it
 * completes.
 */
using UnityEngine;

public class bubbleEffect : MonoBehaviour
{
    void Start()
    {
        Shrink();
    }

    void Shrink()
    {
        LeanTween.scale(gameObject, gameObject.GetComponent<RectTransform>().localScale * 0.9f, 0.6f).setEase(LeanTweenType.easeInOutSine).setOnComplete(Grow).setIgnoreTimeScale(true);
    }

    void Grow()
    {
        // 1.1111112 is about 1/0.9, so each grow returns to roughly the starting scale; a scale of
        // 1 shrinks to 0.9 and grows back to 1.
        LeanTween.scale(gameObject, gameObject.GetComponent<RectTransform>().localScale * 1.1111112f, 0.6f).setEase(LeanTweenType.easeInOutSine).setOnComplete(Shrink).setIgnoreTimeScale(true);
    }
}
