using UnityEngine;

/// <summary>
/// Counts its label up from 0 to endNum in about one second once startAnimation is set.
/// </summary>
public class WordCountAnimation : MonoBehaviour
{
    public int endNum;
    public bool startAnimation;
    public float duration = 1f;

    private float current;

    public void Reset()
    {
        current = 0;
        startAnimation = false;
        GetComponent<UILabel>().text = "0";
    }

    void Update()
    {
        if (!startAnimation)
        {
            return;
        }
        current += endNum / duration * Time.deltaTime;
        if (current >= endNum)
        {
            current = endNum;
            startAnimation = false;
        }
        GetComponent<UILabel>().text = "" + (int)current;
    }
}
