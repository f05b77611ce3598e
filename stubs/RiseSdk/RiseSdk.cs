// Stand-in for the RiseSdk ad SDK: no ad is shown and no reward is ever sent; OnExit leaves the game.
using UnityEngine;

public class RiseSdk
{
    static readonly RiseSdk instance = new RiseSdk();
    public static RiseSdk Instance { get { return instance; } }

    public void ShowAd(string tag) { Debug.Log("RiseSdk: no ad shown (" + tag + ")"); }
    public void ShowBanner(int position) { Debug.Log("RiseSdk: no banner shown (" + position + ")"); }
    public void CloseBanner() { }
    /// <summary>The SDK's exit: leaves the game.</summary>
    public void OnExit() { Application.Quit(); }
}
