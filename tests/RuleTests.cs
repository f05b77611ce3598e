/*
 * Calls Messenger, Data and SetLightMap directly in the test process, with the UnityEngine types
 * running in that process. The static constructor points PLAYERPREFS_PATH at a new temp file, so
 * these tests write no preferences that another run reads. The assembly attribute turns off
 * parallel test execution because Messenger's event table and Data's fields are static and shared
 * by every test. For the same reason each test removes its listeners or restores the values it
 * changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game's rules called directly, in this process, with a PlayerPrefs file of its own.
/// </summary>
public class RuleTests
{
    static RuleTests()
    {
        // The GUID gives each process its own file. The static constructor runs before the first
        // RuleTests test touches PlayerPrefs.
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid() + ".prefs"));
    }

    [Fact]
    public void MessengerKeepsOneSignatureAnEvent()
    {
        // The first listener fixes "sig" to the zero-argument signature, so adding an int listener
        // throws. Removing a delegate that was never added throws as well.
        Callback none = () => { };
        Messenger.AddListener("sig", none);
        Assert.Throws<MessengerInternal.ListenerException>(() => Messenger<int>.AddListener("sig", i => { }));
        Assert.Throws<MessengerInternal.ListenerException>(() => Messenger.RemoveListener("sig", () => { }));
        Messenger.RemoveListener("sig", none);
        // Removing the last listener deletes the event's entry, which is why a second removal
        // throws.
        Assert.False(MessengerInternal.eventTable.ContainsKey("sig"));
        Assert.Throws<MessengerInternal.ListenerException>(() => Messenger.RemoveListener("sig", none));
    }

    [Fact]
    public void BroadcastNeedsAListenerOnlyWhenRequired()
    {
        // With no listener, the default mode broadcasts silently, while REQUIRE_LISTENER throws.
        Messenger.Broadcast("nobody");
        Assert.Throws<MessengerInternal.BroadcastException>(() => Messenger.Broadcast("nobody", Messenger.MsgMode.REQUIRE_LISTENER));
        List<string> heard = new List<string>();
        Callback<string> first = s => heard.Add("first " + s), second = s => heard.Add("second " + s);
        Messenger<string>.AddListener("order", first);
        Messenger<string>.AddListener("order", second);
        // Listeners are called in the order they were added.
        Messenger<string>.Broadcast("order", "x", Messenger.MsgMode.REQUIRE_LISTENER);
        Assert.Equal(new[] { "first x", "second x" }, heard);
        // Broadcasting with no argument to an event whose listeners take a string is a signature
        // mismatch and throws.
        Assert.Throws<MessengerInternal.BroadcastException>(() => Messenger.Broadcast("order"));
        // Both listeners are removed because the event table outlives the test.
        Messenger<string>.RemoveListener("order", first);
        Messenger<string>.RemoveListener("order", second);
    }

    [Fact]
    public void GouMaiSpendsOnlyWhatTheCoinsCover()
    {
        List<string> msgs = new List<string>();
        Callback<string> listen = msgs.Add;
        Messenger<string>.AddListener("showMsg", listen);
        // Coins go to 2000. GouMai("3", 100) returns 3 and leaves 2000 - 300 = 1700.
        Data.BaoCunJinbiShu(2000);
        Assert.Equal(3, Data.GouMai("3", 100));
        Assert.Equal(1700, Data.JinBiShu);
        // "0", "three" and "18" (1800 > 1700) each return 0 and spend nothing. Each is also
        // expected to post one "showMsg" message, in the order listed below.
        Assert.Equal(0, Data.GouMai("0", 100));
        Assert.Equal(0, Data.GouMai("three", 100));
        Assert.Equal(0, Data.GouMai("18", 100));
        Assert.Equal(1700, Data.JinBiShu);
        // 17 × 100 spends exactly the remaining 1700, so a cost equal to the coins is accepted.
        Assert.Equal(17, Data.GouMai("17", 100));
        Assert.Equal(0, Data.JinBiShu);
        Assert.Equal(new[] { "Please input greater than 0", "Please Input Number!", "There is not enough coins." }, msgs);
        Messenger<string>.RemoveListener("showMsg", listen);
    }

    [Fact]
    public void TheLightmapIndexPicksOneMapOfTheList()
    {
        // The list is assigned while the object is inactive and checked after activation. With two
        // textures, only the first ends up as the single lightmap entry.
        UnityEngine.Engine.LoadScene();
        UnityEngine.GameObject go = new UnityEngine.GameObject("Lights");
        go.SetActive(false);
        SetLightMap lights = go.AddComponent<SetLightMap>();
        lights.list_lightmap = new List<UnityEngine.Texture2D> { new UnityEngine.Texture2D(), new UnityEngine.Texture2D() };
        go.SetActive(true);
        Assert.Same(lights.list_lightmap[0], Assert.Single(UnityEngine.LightmapSettings.lightmaps).lightmapFar);
    }
}

/// <summary>
/// Checks Data's save helpers against the same static fields and PlayerPrefs. Each test puts back
/// the values it changed.
/// </summary>
public class SavedDataTests
{
    [Fact]
    public void DefenceMultiplierHasAFloor()
    {
        // 0 gives 1, 10000 gives 0.5 and 30000 gives 0.3, which the test name treats as the floor.
        // The last call restores 0 for later tests.
        Data.BaoCunFangYuLi(0);
        Assert.Equal(1f, Data.FangYuLv);
        Data.BaoCunFangYuLi(10000);
        Assert.Equal(0.5f, Data.FangYuLv, 4);
        Data.BaoCunFangYuLi(30000);
        Assert.Equal(0.3f, Data.FangYuLv);
        Data.BaoCunFangYuLi(0);
    }

    [Fact]
    public void InitDataWritesDefaultsThenReadsWhatIsStored()
    {
        // With the store emptied, initData writes the current static values as defaults. The
        // second call reads the stored values back instead.
        UnityEngine.PlayerPrefs.DeleteAll();
        Data.JinBiShu = 2000;
        Data.DiRenZhiLi = 1;
        new Data().initData();
        Assert.Equal(2000, UnityEngine.PlayerPrefs.GetInt("coinCount"));
        Assert.Equal(1f, UnityEngine.PlayerPrefs.GetFloat("terroristsIntelligent"));
        Assert.Equal("true", UnityEngine.PlayerPrefs.GetString("AK47A"));
        UnityEngine.PlayerPrefs.SetInt("coinCount", 77);
        UnityEngine.PlayerPrefs.SetFloat("terroristsIntelligent", 30f);
        UnityEngine.PlayerPrefs.SetString("M4A1A", "true");
        new Data().initData();
        Assert.Equal(77, Data.JinBiShu);
        Assert.Equal(30f, Data.DiRenZhiLi);
        Assert.True(Data.YiYouQiang[1]);
        // Restores the shared statics changed above.
        Data.YiYouQiang[1] = false;
        Data.DiRenZhiLi = 1;
    }

    [Fact]
    public void ScoresAddUpOnTheCurrentMap()
    {
        // Both calls add to map 2's score, 50 + 30 = 80, and save it under "scoreStr2", while map
        // 1 stays 0.
        Data.CurMapIndex = 2;
        Data.DiTu2FenShu = 0;
        Data.BaoCunFenShu(2, 50);
        Data.BaoCunFenShu(2, 30);
        Assert.Equal(80, Data.DiTu2FenShu);
        Assert.Equal(80, UnityEngine.PlayerPrefs.GetInt("scoreStr2"));
        Assert.Equal(0, Data.DiTu1FenShu);
        Data.CurMapIndex = 1;
    }
}
