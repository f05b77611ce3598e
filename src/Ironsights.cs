using UnityEngine;

/// <summary>
/// Moves its object down by jumpAmt (CameraKick's landing dip; a negative value lowers it).
/// </summary>
public class Ironsights : MonoBehaviour
{
    public float jumpAmt;

    private float appliedAmt;

    void Update()
    {
        transform.localPosition += new Vector3(0, jumpAmt - appliedAmt, 0);
        appliedAmt = jumpAmt;
    }
}
