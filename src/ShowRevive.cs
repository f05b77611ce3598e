using UnityEngine;

/// <summary>
/// The revive offer after the player's death: a video from the ad SDK brings the player back once;
/// declining ends the game lost.
/// </summary>
public class ShowRevive : MonoBehaviour
{
    /// <summary>
    /// Revives used in this game; Player.PlayerDie offers one only while this is below 1.
    /// </summary>
    public static int ReviveTimes;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The offer goes away once the game is over, e.g. when the level's time runs out.
    /// </summary>
    void Start()
    {
        Messenger<bool>.AddListener("showGameOver", GameOver);
    }

    void GameOver(bool win)
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The offer goes away once the player is no longer dead, e.g. when a new game starts.
    /// </summary>
    void Update()
    {
        if (!Player.isGameOver)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The offer's buttons: ReviveBtn asks the SDK for the video, whose end comes back as the
    /// "ReviveVideoBack" message; CloseBtn declines.
    /// </summary>
    public void ReviveBtnClick(string btnName)
    {
        if ("ReviveBtn".Equals(btnName))
        {
            RiseSdk.Instance.ShowAd("revive");
            HomeKey.handAd = true;
        }
        else if ("CloseBtn".Equals(btnName))
        {
            ReviveVideoBack(false);
        }
    }

    /// <summary>
    /// true: full life and play goes on; false: the lost game over.
    /// </summary>
    public void ReviveVideoBack(bool b)
    {
        gameObject.SetActive(false);
        if (b)
        {
            ReviveTimes++;
            Player.CurLifeValue = 100;
            Player.isGameOver = false;
            Messenger.Broadcast("updatePlayData");
        }
        else
        {
            Messenger<bool>.Broadcast("showGameOver", false);
        }
    }
}
