using UnityEngine;

/// <summary>
/// Leaving the app for an ad the game opened itself is not a press of the home key.
/// </summary>
public class HomeKey : MonoBehaviour
{
    /// <summary>
    /// Set whenever the game asks the ad SDK for an ad.
    /// </summary>
    public static bool handAd;
}
