/*
 * Plays the mine, hostage, floor-gun and parachute levels on an unlocked profile through scripted
 * input and checks labels, win or fail banners and game state. Start builds the opening that picks
 * a level, starts it and dismisses okBtn. The PlantMine and FireTwice snippets are appended to it,
 * and "show" blocks are split on "state: " so index 1 is the first one.
 */
using System.IO;
using Xunit;

/// <summary>
/// The mine, hostage, pick-up and parachute levels.
/// </summary>
public class SpecialLevelTests
{
    /// <summary>
    /// The first PlayBtn opens level selection and the second starts the chosen level. The okBtn
    /// click dismisses the panel shown after the one-second wait.
    /// </summary>
    static string Start(int level) { return "click PlayBtn; click Level" + level + "; click PlayBtn; wait 1; click okBtn"; }

    /// <summary>
    /// Walks forward, shows the state, opens the mine hand and places the mine. The show that
    /// follows the 2.5-second wait reads the starting countdown.
    /// </summary>
    const string PlantMine = "; hold w; wait 0.6; letgo w; wait 0.2; show; click MineHandBtn; wait 0.5; press PutMineBtn; wait 2.5; show";
    /// <summary>
    /// One tap and then a 0.3-second hold of FireBtn.
    /// </summary>
    const string FireTwice = "; press FireBtn; release FireBtn; press FireBtn; wait 0.3; release FireBtn";

    [Fact]
    public void TheMineIsPlantedCountsDownAndBlowsTheDoorAway()
    {
        // The countdown reads 15 right after planting and 7 after 3 + 5 = 8 more seconds of
        // backing away. The player then waits out the blast and fires to win.
        HostRun r = HostRun.Play(Start(5) + PlantMine + "; hold s; wait 3; letgo s; wait 5; show; wait 8" + FireTwice + "; wait 2; show", HostRun.Unlocked());
        string[] shows = r.Out.Split("state: ");
        Assert.Contains("MineHandBtn", shows[1]);
        Assert.Contains("TimeUilabel: 15 SEC TO MOVE AWAY FROM THE MINE!", shows[2]);
        Assert.Contains("TimeUilabel: 7 SEC TO MOVE AWAY FROM THE MINE!", shows[3]);
        Assert.Contains("Win: MISSION COMPLETE", shows[4]);
    }

    [Fact]
    public void TheBlastHidesNearWoodAndLosesWhenThePlayerStaysNear()
    {
        using (Isolated h = new Isolated(HostRun.Unlocked()))
        {
            h.Type(Start(5) + PlantMine);
            dynamic door = h.Call("GameObject", "FindGameObjectWithTag", "wood");
            // Staying near the mine, 14 seconds leave 1 second on the countdown. Two seconds later
            // the blast hides the wood door, spawns MineFire and fails the mission.
            Assert.Equal(1, (int)h.Get("Data", "MineNums"));
            Assert.Contains("TimeUilabel: 1 SEC", h.Type("wait 14; show"));
            Assert.True((bool)door.activeSelf);
            Assert.Contains("Fail: MISSION FAILED", h.Type("wait 2; show"));
            Assert.False((bool)door.activeSelf);
            Assert.NotNull(h.Call("GameObject", "Find", "MineFire"));
        }
    }

    [Fact]
    public void TheHostageIsSavedByTheWaterOrLostWhenTimeRunsOut()
    {
        const string enter = "; hold w; wait 0.6; letgo w; wait 0.5";
        // Walking in starts a 20-second timer. TipBtn names the water tank, and shooting it wins.
        HostRun r = HostRun.Play(Start(4) + enter + "; show; click TipBtn; show; click TipsPanel; wait 1" + FireTwice + "; wait 4; show", HostRun.Unlocked());
        string[] shows = r.Out.Split("state: ");
        Assert.Contains("TimeUilabel: 20 SEC TO SAVE THIS HOSTAGE!", shows[1]);
        Assert.Contains("buttons: PauseBtn SwitchBtn TipBtn", shows[1]);
        Assert.Contains("TipsText: SHOOT THE WATER TANK", shows[2]);
        Assert.Contains("Win: MISSION COMPLETE", shows[3]);
        // Waiting 19 seconds leaves 1 second, and 2 more seconds fail the mission.
        r = HostRun.Play(Start(4) + enter + "; wait 19; show; wait 2; show", HostRun.Unlocked());
        shows = r.Out.Split("state: ");
        Assert.Contains("TimeUilabel: 1 SEC TO SAVE THIS HOSTAGE!", shows[1]);
        Assert.Contains("Fail: MISSION FAILED", shows[2]);
    }

    [Fact]
    public void AGunOnTheFloorIsPickedUpAndItsKillCountsForTheTask()
    {
        // The first drag brings the floor gun into view so PickUpGunBtn appears, and the opposite
        // drag turns back before firing. The kill made with the picked-up M4A1 completes the task.
        HostRun r = HostRun.Play(Start(3) + "; wait 1.5; drag 500 240 0 -18; show; click PickUpGunBtn; wait 1.5; drag 500 240 0 18; press FireBtn; wait 0.3; release FireBtn; wait 2; show", HostRun.Unlocked());
        string[] shows = r.Out.Split("state: ");
        Assert.Contains("GunName: M4A1", shows[1]);
        Assert.Contains("PickUpGunBtn", shows[1]);
        Assert.Contains("Win: MISSION COMPLETE", shows[2]);
        using (Isolated h = new Isolated(HostRun.Unlocked()))
        {
            h.Type(Start(3) + "; wait 1.5; drag 500 240 0 -18");
            // The gun in view has id 1. Picking it up sets both the gun in use and GunExpId to 1.
            Assert.Equal(1, (int)h.Get("UIGameIn", "instance").pickGunId);
            h.Type("click PickUpGunBtn; wait 1.5");
            Assert.Equal(1, (int)h.Get("Data", "ShiYongQiang"));
            Assert.Equal(1, (int)h.Get("Data", "GunExpId"));
        }
    }

    [Fact]
    public void TheParachuteDropSpawnsTheManWithThePlanesCamera()
    {
        using (Isolated h = new Isolated(HostRun.Unlocked()))
        {
            h.Type(Start(6) + "; wait 1");
            dynamic plane = ((dynamic)h.Call("GameObject", "Find", "Plane")).GetComponent(h.T("FlyPlane"));
            // Before the jump the plane is at a positive z.
            Assert.True((float)plane.transform.position.z > 0f);
            h.Type("click JumpOutBtn");
            // The drop point sits 0.5 behind the plane on z, compared to three decimals.
            Assert.Equal((float)plane.transform.position.z - 0.5f, (float)plane.dropPoint.position.z, 3);
            Assert.Contains("OpenBtn", h.Type("wait 1; show"));
            dynamic man = plane.player;
            // The main camera is reparented to the spawned Parachutist.
            Assert.Equal("Parachutist(Clone)", (string)plane.mainCamera.transform.parent.name);
            // A 40-degree roll on the man is brought back to 0 within 0.1 seconds.
            man.transform.Rotate(0f, 0f, 40f);
            h.Type("wait 0.1");
            Assert.Equal(0f, (float)man.transform.localEulerAngles.z, 3);
        }
    }
}
