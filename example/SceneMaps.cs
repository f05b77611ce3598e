// The host's scene, continued: level data for levels 1-50, the challenge model, and the four map prefabs with each level's points.
using System;
using UnityEngine;

public static partial class Scene
{
    public const int LevelCount = 50;
    /// <summary>
    /// Level numbers with special setups; every other level is a plain fight.
    /// </summary>
    const int PickUpLevel = 3, HostageLevel = 4, MineLevel = 5, ParachuteLevel = 6;

    /// <summary>Level 1: one soldier straight ahead, out of his fighting range, so firing from the start wins it.</summary>
    static GameLevelData Level(int n)
    {
        GameLevelData d = new GameLevelData();
        // Level 1 uses map 0; the rest cycle through four maps: level 2 is map 1, 5 is map 0, 50
        // is map 1.
        d.MapId = n == 1 ? 0 : (n - 1) % 4;
        // Level 1 unlocks only the first of the five guns.
        d.guns = n == 1 ? new[] { 1, 0, 0, 0, 0 } : new[] { 1, 1, 1, 1, 1 };
        d.EnemyNums = Soldiers(n);
        d.HostageRescue = n == HostageLevel;
        // Levels 1, 4 and 5 stop here with no extra goals; level 3's only one is a single M4A1
        // kill.
        if (n == 1 || n == HostageLevel || n == MineLevel) return d;
        if (n == PickUpLevel) { d.PickUpLevel = true; d.GunKillId = GameLevelData.GunName.M4A1; d.GunKillNums = 1; return d; }
        // Goals by number: a headshot on multiples of 3, Times 180 on even levels, a grenade on
        // multiples of 7. Level 6 gets a headshot and 180; level 14 gets 180 and a grenade.
        d.HitHeadNums = n % 3 == 0 ? 1 : 0;
        d.Times = n % 2 == 0 ? 180 : 0;
        d.GranadeNums = n % 7 == 0 ? 1 : 0;
        return d;
    }

    /// <summary>
    /// One soldier on levels 1, 3, 4 and 5, otherwise 2 + n % 4, from 2 to 5: level 7 has 5, level
    /// 8 has 2.
    /// </summary>
    static int Soldiers(int n) { return n == 1 || n == PickUpLevel || n == HostageLevel || n == MineLevel ? 1 : 2 + n % 4; }

    static void BuildMaps(UIMenuBase mb)
    {
        // Index n - 1 holds level n.
        mb.gameLevelDates = new GameLevelData[LevelCount];
        for (int n = 1; n <= LevelCount; n++) mb.gameLevelDates[n - 1] = Level(n);
        mb.challangeModel = new ChallageModel { EveryWaveEnemyNums = new[] { 2, 3, 3 } };
        mb.MapPrefabs = new GameObject[4];
        for (int m = 0; m < 4; m++) mb.MapPrefabs[m] = Map(m, mb.gameLevelDates);
    }

    static GameObject Map(int m, GameLevelData[] levels)
    {
        GameObject map = Obj("Map" + (m + 1), tag: "MAP");
        // The ground box is 300 by 300 with its top at y = 0.
        Box(Obj("Ground", map.transform), new Vector3(0, -0.5f, 0), new Vector3(300, 1, 300));
        for (int i = 0; i < 4; i++)
        {
            // Walls 0 and 1 stand at x = -100 and 100, walls 2 and 3 at z = -100 and 100, each 200
            // long, closing a 200 by 200 square.
            GameObject wall = Obj("Wall" + i, map.transform, i < 2 ? (i == 0 ? -100 : 100) : 0, 0, i >= 2 ? (i == 2 ? -100 : 100) : 0);
            Box(wall, new Vector3(0, 3, 0), i < 2 ? new Vector3(1, 6, 200) : new Vector3(200, 6, 1));
        }
        Box(Obj("Crate", map.transform, -6, 0, 12), new Vector3(0, 0.75f, 0), new Vector3(1.5f, 1.5f, 1.5f));
        NewLevelMgr mgr = map.AddComponent<NewLevelMgr>();
        mgr.levelConfigs = new NewLevel[LevelCount];
        // A map gets points only for levels whose MapId is its own; other slots of the 50 stay
        // null.
        for (int n = 1; n <= LevelCount; n++)
            if (levels[n - 1].MapId == m) mgr.levelConfigs[n - 1] = LevelPoints(map.transform, n);
        // The custom mode gets six soldiers and no dogs or tanks.
        mgr.customLevelConfigs = Points(map.transform, "Custom", 6, 0, 0);
        return Engine.MakePrefab(map);
    }

    static NewLevel LevelPoints(Transform map, int n)
    {
        // Dogs and tanks come only on level 2 and levels above 6: a dog when n % 3 isn't 1, a tank
        // when n % 5 isn't 1. Level 7 gets a tank and no dog, level 11 a dog and no tank, level 2
        // both.
        bool plain = n == 2 || n > ParachuteLevel;
        NewLevel config = Points(map, "Level" + n, Soldiers(n), plain && n % 3 != 1 ? 1 : 0, plain && n % 5 != 1 ? 1 : 0);
        Transform t = config.transform;
        if (n == HostageLevel)
        {
            GameObject zone = Obj("HostageZone", t, 0, 0, 4);
            Box(zone, new Vector3(0, 1.5f, 0), new Vector3(4, 3, 4), IgnoreRaycast, true);
            HostageMgr h = zone.AddComponent<HostageMgr>();
            h._fireObj = Off(Obj("HostageFire", t, 0, 0, 12));
            Obj("Hostage", t, 2, 0, 12, "RenZhi");
            Box(Obj("WaterTank", t, 0, 0, 20, "HostageCube"), new Vector3(0, 1.6f, 0), new Vector3(2, 2, 2));
        }
        if (n == MineLevel)
        {
            // The mine point and its fire start inactive under the bunker; the trigger zone holds
            // the point through MineTragger.
            GameObject zone = Obj("MineZone", t, 0, 0, 4);
            Box(zone, new Vector3(0, 1.5f, 0), new Vector3(4, 3, 4), IgnoreRaycast, true);
            Transform bunker = Obj("Bunker", t, 0, 0, 6).transform;
            GameObject point = Off(Obj("MinePoint", bunker));
            Obj("Box001w", point.transform, 0, 0.5f, 0);
            point.AddComponent<MineManager>().Fire = Off(Obj("MineFire", bunker));
            zone.AddComponent<MineTragger>().MinePoint = point;
            Box(Obj("WoodDoor", t, 0, 0, 6.5f, "wood"), new Vector3(0, 1.5f, 0), new Vector3(3, 3, 0.3f));
        }
        if (n == ParachuteLevel) Plane(t);
        if (n == PickUpLevel) Obj("M4A1", t, 0, 1.2f, 2.5f, "PickUpGun");
        // Found by name under this level's config, so set only on the pickup level.
        config.pickUpGunPoint = n == PickUpLevel ? t.Find("M4A1").gameObject : null;
        return config;
    }

    /// <summary>The parachute drop: a plane with its own camera flies from its start to its end point;
    /// its Jump button drops the man.</summary>
    static void Plane(Transform t)
    {
        FlyPlane plane = Obj("Plane", t, -50, 60, 0).AddComponent<FlyPlane>();
        plane.startPoint = plane.transform;
        // The flight runs 100 along z at height 60.
        plane.endPoint = Obj("PlaneEnd", t, -50, 60, 100).transform;
        plane.dropPoint = Obj("DropPoint", t).transform;
        plane.mainCamera = Obj("PlaneCamera", t, -50, 60, -5).AddComponent<Camera>();
        plane.speed = 0.5f;
        GameObject man = Obj("Parachutist");
        plane.pl = man.AddComponent<DropDownMan>();
        plane.pl.cameraPoint = Obj("CameraPoint", man.transform, 0, 1.6f, -3).transform;
        plane.playerObj = Engine.MakePrefab(man);
        // No Clicks entry: a click reaches the plane through UIButtonMessage calling
        // OnJumpButtonClick on it.
        GameObject jump = Btn("JumpOutBtn", t, null);
        UIButtonMessage message = jump.AddComponent<UIButtonMessage>();
        message.target = plane.gameObject;
        message.functionName = "OnJumpButtonClick";
        plane.jumpBtn = jump.GetComponent<UIButton>();
        // The open button and black screen start inactive.
        plane.openBtn = Off(Btn("OpenBtn", t, null)).GetComponent<UIButton>();
        plane.blackImg = Off(Sprite("BlackScreen", t).gameObject).GetComponent<UISprite>();
    }

    /// <summary>A level's points: the player's start, one soldier point a soldier (each with two waypoints),
    /// hide points, dog and tank points. The challenge's points stand in one line ahead of the player.</summary>
    static NewLevel Points(Transform map, string name, int soldiers, int dogs, int tanks)
    {
        // Every level's config starts inactive.
        GameObject config = Off(Obj(name, map));
        NewLevel level = config.AddComponent<NewLevel>();
        level.playerPoint = Obj("PlayerPos", config.transform, tag: "PlayerPos").transform;
        level.enemyPoints = new Transform[soldiers];
        for (int i = 0; i < soldiers; i++)
        {
            bool line = soldiers == 1 || name == "Custom";
            // A lone soldier stands at z = 32; the custom line puts soldier i at z = 14 + 3i, so
            // six run 14 to 29; otherwise soldiers spread 7 apart around x = 0 with z alternating
            // 16 and 20, so four stand at x -10.5, -3.5, 3.5, 10.5.
            float x = line ? 0 : (i - (soldiers - 1) / 2f) * 7f, z = soldiers == 1 ? 32 : line ? 14 + 3 * i : 16 + 4 * (i % 2);
            Transform p = level.enemyPoints[i] = Obj("GangstersPoint" + i, config.transform, x, 0, z, "GangstersPoint").transform;
            // Turned 180 degrees, toward the player's start at the origin; the waypoints lie 2
            // either side along the point's own z axis.
            p.rotation = Quaternion.Euler(0, 180, 0);
            Obj("Waypoint0", p, 0, 0, 2);
            Obj("Waypoint1", p, 0, 0, -2);
        }
        Obj("HidePoint0", config.transform, -10, 0, 30, "GangstersHidePoint");
        Obj("HidePoint1", config.transform, 10, 0, 30, "GangstersHidePoint");
        for (int i = 0; i < dogs; i++)
        {
            // All dog points share one position, as do all tank points below.
            Transform d = Obj("DogPoint" + i, config.transform, -12, 0, 32, "Zombie").transform;
            Obj("Waypoint0", d, -3, 0, 0);
            Obj("Waypoint1", d, 3, 0, 0);
        }
        for (int i = 0; i < tanks; i++)
        {
            Transform k = Obj("TankPoint" + i, config.transform, 15, 0, 45, "Tank").transform;
            k.rotation = Quaternion.Euler(0, 180, 0);
            Obj("Waypoint0", k, 0, 0, 5);
        }
        return level;
    }
}
