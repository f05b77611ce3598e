/*
 * Scale falls linearly from popScale times the rest scale back to the rest scale: with 1.5 over
 * 0.3 seconds, 0.15 seconds in gives 1.25. Calling ScaleSprite mid-pop restarts it.
 */
using UnityEngine;

/// <summary>
/// Pops the headshot sprite: it grows by popScale and settles back within popTime seconds.
/// </summary>
public class TweenScalePanel1 : MonoBehaviour
{
    public static TweenScalePanel1 instance;

    public float popScale = 1.5f;
    public float popTime = 0.3f;

    private Vector3 startScale;
    private float popStartTime = -1f;

    void Awake()
    {
        instance = this;
        // The scale is captured once, so every pop settles back to the scale held at Awake.
        startScale = transform.localScale;
    }

    public void ScaleSprite()
    {
        popStartTime = Time.time;
    }

    void Update()
    {
        if (popStartTime < 0)
        {
            return;
        }
        float t = (Time.time - popStartTime) / popTime;
        if (t >= 1f)
        {
            transform.localScale = startScale;
            popStartTime = -1f;
        }
        else
        {
            transform.localScale = startScale * (1f + (popScale - 1f) * (1f - t));
        }
    }
}
