using UnityEngine;

/// <summary>
/// The same pulse as bubbleEffectBig (0.88x, restarting on every enable and stopping on disable),
/// quicker: 0.3 seconds a half.
/// </summary>
public class BubbleFast : bubbleEffectBig
{
    protected override float halfTime => 0.3f;
}
