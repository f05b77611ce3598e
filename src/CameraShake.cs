using UnityEngine;

/// <summary>
/// Shakes the camera while shake, the seconds left, is above zero.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public float shake;
    public float shakeAmount = 0.3f;

    private Vector3 offset;

    void Update()
    {
        transform.localPosition -= offset;
        offset = Vector3.zero;
        if (shake > 0)
        {
            offset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * shakeAmount;
            shake -= Time.deltaTime;
        }
        transform.localPosition += offset;
    }
}
