using Xunit;

/// <summary>
/// The jobs, each played through the host's typed commands.
/// </summary>
public class HostTests
{
    [Fact]
    public void StartBringsUpTheLevelOneHudWithItsTasks()
    {
        HostRun r = HostRun.Play(HostRun.StartLevel1 + "; show; click NoSuchBtn");
        Assert.Contains("state: GAME_PLAY", r.Out);
        Assert.Contains("KillCountText: 0/1", r.Out);
        Assert.Contains("label: 0/1", r.Out);
        Assert.Contains("FireBtn", r.Out);
        Assert.Contains("no active button NoSuchBtn", r.Out);
        Assert.DoesNotContain("Exception", r.Err);
    }
}
