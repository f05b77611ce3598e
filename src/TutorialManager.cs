using UnityEngine;

/// <summary>
/// The tutorial's progress. 17 means finished; every step gate compares against the stored value.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// The value stored under "TUTORIAL", 0 before the first step.
    /// </summary>
    public static int TutorialIndex
    {
        get
        {
            return PlayerPrefs.GetInt("TUTORIAL", 0);
        }
        set
        {
            PlayerPrefs.SetInt("TUTORIAL", value);
        }
    }
}
