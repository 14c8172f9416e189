using UnityEngine;

/// <summary>
/// A deeper pulse (0.88x) that restarts on every enable. 1.1363636 is roughly 1/0.88.
/// </summary>
public class bubbleEffectBig : MonoBehaviour
{
    private int shrinkId, growId;
    Vector3 restScale;
    /// <summary>Seconds each half of the pulse takes.</summary>
    protected virtual float halfTime => 0.6f;
    void Awake()
    {
        restScale = transform.localScale;
    }
    void OnEnable()
    {
        Shrink();
    }

    void Shrink()
    {
        shrinkId = LeanTween.scale(gameObject, gameObject.GetComponent<RectTransform>().localScale * 0.88f, halfTime).setEase(LeanTweenType.easeInOutSine).setOnComplete(Grow).setIgnoreTimeScale(true).id;
    }

    void Grow()
    {
        growId = LeanTween.scale(gameObject, gameObject.GetComponent<RectTransform>().localScale * 1.1363636f, halfTime).setEase(LeanTweenType.easeInOutSine).setOnComplete(Shrink).setIgnoreTimeScale(true).id;
    }
    /// <summary>
    /// Both tween ids are cancelled and the resting scale is put back, so that a disabled object
    /// neither keeps chaining scale tweens nor starts its next pulse from a shrunk scale.
    /// </summary>
    void OnDisable()
    {
        LeanTween.cancel(shrinkId);
        LeanTween.cancel(growId);
        transform.localScale = restScale;
    }

}
