/*
 * Drives challenge mode through the host and checks the rules for waves, the ranking board, the
 * time limit and the win. The first test runs the host as a separate process and reads both its
 * printed "state:" blocks and the PlayerPrefs file it saved. The other tests load the host in an
 * Isolated context, where they set game statics, call game methods by reflection and read back the
 * result. Every test begins with StartChallenge, which clicks into challenge mode and lets one
 * second pass.
 */
using System.IO;
using System.Reflection;
using Xunit;

/// <summary>
/// Challenge mode: waves, the ranking board, the time limit and the win.
/// </summary>
public class ChallengeTests
{
    const string StartChallenge = "click PlayBtn; click ChallangeModeBtn; wait 1";

    [Fact]
    public void AChallengeIsPlayedWaveByWaveToTheWin()
    {
        string prefs = HostRun.NewPrefs();
        // Splitting on "state: " leaves the text before the first show at index 0. So shows[1] is
        // wave 1 at the start, shows[2] is after 4 seconds of firing, and shows[3] is after the
        // fire button has been released and 2 more seconds have passed.
        HostRun r = HostRun.Play(StartChallenge + "; show; press FireBtn; wait 4; show; wait 12; release FireBtn; wait 2; show", prefs);
        string[] shows = r.Out.Split("state: ");
        Assert.Contains("WaveText: Wave 1", shows[1]);
        Assert.Contains("KillCountText: 0/2", shows[1]);
        Assert.Contains("WaveText: Wave 2", shows[2]);
        Assert.Contains("KillCountText: 0/3", shows[2]);
        Assert.Contains("Win: MISSION COMPLETE", shows[3]);
        Assert.Contains("KillCount: 8", shows[3]);
        Assert.Contains("buttons: RestartBtn ShopBtn", shows[3]);
        string saved = File.ReadAllText(prefs);
        // Save writes each entry as "type TAB key TAB value", and "i" marks an int.
        Assert.Contains("i\twinStr\t1", saved);
        Assert.Contains("i\tscoreStr1\t256", saved);
    }

    [Fact]
    public void TheWavesTotalIsTheTargetAndALateWaveIsCut()
    {
        using (Isolated h = new Isolated())
        {
            h.Type(StartChallenge);
            Assert.Equal(8, (int)h.Get("Data", "RenWuJiShaShu"));
            Assert.Equal(2, ((System.Array)h.Call("GameObject", "FindGameObjectsWithTag", "Gangsters")).Length);
            // With the target at 8 and 7 kills already counted, a new wave should add only the one
            // enemy still needed. The Single check confirms this after 0.1 s.
            h.Set("Data", "JiShaShu", 7);
            h.Get("EnemyManager", "instance").CreateOneWaveEnemy();
            h.Type("wait 0.1");
            Assert.Single((System.Array)h.Call("GameObject", "FindGameObjectsWithTag", "Gangsters"));
        }
    }

    [Fact]
    public void TheBoardPlacesThePlayerAboveATie()
    {
        using (Isolated h = new Isolated())
        {
            h.Type(StartChallenge);
            dynamic soldier = ((dynamic)h.Call("GameObject", "FindGameObjectWithTag", "Gangsters")).GetComponent(h.T("Enemy"));
            h.Set("Data", "JiShaShu", 5);
            // The kill counts are ordered from highest to lowest. With 5 kills the player ties the
            // entries at indexes 2 and 3, is expected at index 2 (shown as id 3), and pushes the
            // other 5 down to index 3.
            int[] board = { 9, 7, 5, 5, 4, 0, 0, 0, 0, 0 };
            h.Set("Enemy", "Datas", board);
            // RushRank is non-public, so it is found with NonPublic | Instance flags and invoked
            // on the soldier's Enemy component.
            h.T("Enemy").GetMethod("RushRank", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(soldier, new object[] { board });
            string shown = h.Type("show");
            Assert.Contains("id: 3", shown);
            dynamic ui = h.Get("UIGameIn", "instance");
            Assert.Equal("you", (string)ui.rankings[2].transform.Find("name").GetComponent(h.T("UILabel")).text);
            Assert.Equal("5", (string)ui.rankings[3].transform.Find("KillCount").GetComponent(h.T("UILabel")).text);
        }
    }

    [Fact]
    public void TheTimeLimitEndsTheMatchLost()
    {
        using (Isolated h = new Isolated())
        {
            // The limit is set to 3 seconds before the mode starts, so the 5-second wait runs past
            // it.
            h.Set("Data", "RenWuXianShi", 3f);
            Assert.Contains("Fail: MISSION FAILED", h.Type(StartChallenge + "; wait 5; show"));
        }
    }
}
