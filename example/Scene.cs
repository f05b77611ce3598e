// The host's scene, built in code as the engine would load it: managers, the player and weapons, the enemies, effects.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scene
{
    /// <summary>
    /// Layers 2 and 5 are Unity's built-in Ignore Raycast and UI layers. ShotMask sets bits 0 and 9
    /// (1 + 512 = 513), so shots hit boxes left on layer 0, such as ground, walls and crates, and
    /// enemy hitboxes, but not the player's layer 8. SightMask sets bits 0 and 8 (1 + 256 = 257).
    /// </summary>
    public const int UILayer = 5, PlayerLayer = 8, EnemyLayer = 9, IgnoreRaycast = 2;
    /// <summary>What the player's shots hit: the ground, walls and every shootable thing.</summary>
    public const int ShotMask = (1 << 0) | (1 << EnemyLayer);
    /// <summary>What blocks an enemy's view of the player.</summary>
    public const int SightMask = (1 << 0) | (1 << PlayerLayer);

    /// <summary>What each button or slider calls, as the scene's button scripts would.</summary>
    public static readonly Dictionary<GameObject, Action> Clicks = new Dictionary<GameObject, Action>();

    /// <summary>
    /// worldPositionStays is false, so x, y, z are local to the parent, or world positions when
    /// there is none; the tag is set only when one is given.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        if (tag != null) go.tag = tag;
        return go;
    }

    /// <summary>
    /// Returns the same object so deactivation can be chained inside an assignment, as in
    /// Off(Obj(...)).
    /// </summary>
    static GameObject Off(GameObject go) { go.SetActive(false); return go; }

    /// <summary>
    /// The layer is set on the whole object, so this call also decides which masks see it:
    /// EnemyLayer puts it under ShotMask, IgnoreRaycast keeps it out of both masks.
    /// </summary>
    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, int layer = 0, bool trigger = false)
    {
        BoxCollider b = go.AddComponent<BoxCollider>();
        b.center = center; b.size = size; b.isTrigger = trigger;
        go.layer = layer;
        return b;
    }

    static AudioClip Clip(string name, float length = 0.5f) { return new AudioClip(name, length); }
    /// <summary>
    /// An index is appended to each name, so Clips("hit", 2) makes hit0 and hit1, each with the
    /// default half-second length.
    /// </summary>
    static AudioClip[] Clips(string name, int n) { AudioClip[] a = new AudioClip[n]; for (int i = 0; i < n; i++) a[i] = Clip(name + i); return a; }

    static Animation Anims(GameObject go, string first, params object[] clips)
    {
        Animation a = go.AddComponent<Animation>();
        List<AnimationClip> list = new List<AnimationClip>();
        // clips alternates names and lengths, e.g. ("walk", 1f, "run", 0.8f) makes two clips; an
        // odd count throws at clips[i + 1].
        for (int i = 0; i < clips.Length; i += 2)
        {
            string n = (string)clips[i];
            // Only these four names loop; every other clip, such as shoot or die, plays once.
            bool loop = n == "idle" || n == "walk" || n == "run" || n == "crouch_idle";
            // Convert.ToSingle accepts lengths passed as float or int.
            list.Add(new AnimationClip(n, Convert.ToSingle(clips[i + 1]), loop ? WrapMode.Loop : WrapMode.Once));
        }
        a.clips = list.ToArray();
        // first picks the default clip by name; a name not in the list leaves it null.
        a.clip = list.Find(c => c.name == first);
        return a;
    }

    static ParticleSystem Particles(GameObject go, float duration, bool playOnAwake)
    {
        ParticleSystem p = go.AddComponent<ParticleSystem>();
        p.duration = duration; p.playOnAwake = playOnAwake;
        return p;
    }

    /// <summary>An effect that goes away by itself, as the scene's effect prefabs do.</summary>
    static GameObject Effect(string name, float seconds)
    {
        // Particle duration matches the lifetime, and callers store whatever Engine.MakePrefab
        // returns.
        GameObject go = Obj(name);
        Particles(go, seconds, true);
        go.AddComponent<Lifetime>().seconds = seconds;
        return Engine.MakePrefab(go);
    }

    /// <summary>
    /// Order matters: the player object is handed to BuildController, and BuildUI reads the
    /// controller field BuildController sets, so BuildUI run earlier would meet a null controller.
    /// </summary>
    public static void Build()
    {
        Obj("Data").AddComponent<Data>();
        BuildAudio();
        Obj("FingerGestures").AddComponent<FingerGestures>();
        GameObject player = BuildPlayer();
        BuildController(player);
        BuildEnemyManager();
        BuildUI();
    }

    static void BuildAudio()
    {
        AudioManager a = Obj("AudioManager").AddComponent<AudioManager>();
        a.MenuBgmAudio = Clip("menu_bgm", 60f);
        a.BtnAudio = Clip("button", 0.2f);
        a.ShotEmptyAudio = Clip("shot_empty", 0.3f);
        a.DrinkMedkitAudio = Clip("medkit", 1f);
        a.MoneyTakeAudio = Clip("money", 0.5f);
        a.SwitchShotAudio = Clip("switch", 0.3f);
        a.GameFailAudio = Clip("fail", 2f);
        a.GameWinAudio = Clip("win", 2f);
        a.HitAudios = Clips("hit", 2);
        a.DieAudios = Clips("die", 2);
        a.FootStepAudios = Clips("footstep", 4);
        a.NiceAudios = Clips("nice", 2);
        a.MineAudios = Clips("mine", 4);
        a.NewGameAudios = Clips("newgame", 1);
        a.TimeDown = Clip("timedown", 1f);
        Obj("SceneAudio").AddComponent<SceneAudio>().audioClips = Clips("ambience", 3);
    }

    /// <summary>The camera rig of a weapon: the main camera, the weapon model with its clips, the muzzle.</summary>
    static GameObject Rig(Transform parent, int index, out GameObject model, out Transform muzzle)
    {
        // The rig stands 1.6 above its parent and holds the camera, weapon model and muzzle, all
        // placed relative to it.
        GameObject rig = Obj("PlayerController", parent, 0, 1.6f, 0);
        GameObject cam = Obj("Main Camera", rig.transform, tag: "MainCamera");
        cam.AddComponent<Camera>();
        Anims(cam, "walk", "walk", 1f, "run", 0.8f);
        cam.AddComponent<CameraAnimation>();
        cam.AddComponent<Ironsights>();
        cam.AddComponent<CameraKick>();
        cam.AddComponent<CameraShake>();
        model = Obj("Weapon" + index, rig.transform, 0.2f, -0.2f, 0.4f);
        // Weapon 13 gets one Take 001 clip, weapon 5 a throw set (draw, idle, pullpin, throw,
        // deploy), every other index the full gun set.
        if (index == 13) Anims(model, "Take 001", "Take 001", 2f);
        else if (index == 5) Anims(model, "draw", "draw", 0.5f, "idle", 2f, "pullpin", 0.9f, "throw", 0.6f, "deploy", 0.5f);
        else Anims(model, "draw", "draw", 0.8f, "idle", 2f, "walk", 1f, "run", 0.8f, "shoot", 0.6f, "reload", 1.5f, "shoot_empty", 0.3f, "jump", 0.6f);
        model.AddComponent<GunAnimation>();
        // The muzzle sits 1.2 ahead of the rig, 0.8 beyond the model.
        muzzle = Obj("shootPos", rig.transform, 0f, -0.1f, 1.2f).transform;
        return rig;
    }

    static void Sounds(GunSoundControl s, int index)
    {
        // Indexes 0-4 map straight onto Data.GunType; 5 and up get NULL.
        s.GType = index < 5 ? (Data.GunType)index : Data.GunType.NULL;
        // An index past the end of Data.QiangMing falls back to gun, giving gun_shoot, gun_clipin
        // and so on.
        string n = index < Data.QiangMing.Length ? Data.QiangMing[index] : "gun";
        s.ShootAudioClip = Clip(n + "_shoot", 0.8f);
        s.ClipInAudioClip = Clip(n + "_clipin");
        s.ClipOutAudioClip = Clip(n + "_clipout");
        s.BoltpullAudioClip = Clip(n + "_boltpull");
        s.BoltslapAudioClip = Clip(n + "_boltslap");
        s.ReadyAudioClip = Clip(n + "_ready");
        s.InsertShellAudioClip = Clip(n + "_insert");
        s.DeployAudioClip = Clip(n + "_deploy");
    }

    static GameObject BuildPlayer()
    {
        GameObject p = Obj("_Player", tag: "Player");
        // On PlayerLayer, so SightMask rays can reach it while ShotMask skips it.
        p.layer = PlayerLayer;
        CharacterController cc = p.AddComponent<CharacterController>();
        cc.center = new Vector3(0, 1, 0);
        Player player = p.AddComponent<Player>();
        Sounds(p.AddComponent<GunSoundControl>(), 0);
        GameObject model; Transform muzzle;
        GameObject rig = Rig(p.transform, 0, out model, out muzzle);
        player.PlayerCtrl = rig; player.WeaponObject = model; player.MuzzlePos = muzzle;
        player.CanShotLayerMask = ShotMask;
        player.FireEffect = Particles(Obj("FireEffect", p.transform), 0.1f, false);
        player.KFGICON = Obj("MapIcon", p.transform);
        Obj("towardto", p.transform, 0, 1.5f, 0);
        return p;
    }

    /// <summary>
    /// Each weapon prefab carries its own Player, rig and sounds for its index; only index 5 gets
    /// the grenade prefab.
    /// </summary>
    static GameObject Weapon(int index, GameObject grenade)
    {
        GameObject w = Obj("Gun" + index);
        Player player = w.AddComponent<Player>();
        Sounds(w.AddComponent<GunSoundControl>(), index);
        GameObject model; Transform muzzle;
        player.PlayerCtrl = Rig(w.transform, index, out model, out muzzle);
        player.WeaponObject = model; player.MuzzlePos = muzzle;
        if (index == 5) player.Grenade = grenade;
        return Engine.MakePrefab(w);
    }

    /// <summary>
    /// Set by BuildController and read by BuildUI, which gives it the joystick.
    /// </summary>
    static GameController controller;

    static void BuildController(GameObject player)
    {
        GameController gc = controller = Obj("GameController").AddComponent<GameController>();
        gc.HitGroundEff = Effect("HitGround", 0.5f);
        gc.HitEBodyEff = Effect("HitBody", 0.5f);
        GameObject tracer = Effect("Tracer", 0.3f);
        tracer.AddComponent<SimpleMove>().MSpeed = 200f;
        gc.LineEffectTran = tracer.transform;
        GameObject shell = Obj("TankShell");
        // The tank shell is a trigger on the Ignore Raycast layer, outside both masks, with a
        // kinematic Rigidbody and a 10 s Lifetime.
        Box(shell, Vector3.zero, new Vector3(0.3f, 0.3f, 0.6f), IgnoreRaycast, true);
        shell.AddComponent<Rigidbody>().isKinematic = true;
        shell.AddComponent<TankLine>().MSpeed = 20f;
        shell.AddComponent<Lifetime>().seconds = 10f;
        gc.LineEffectTank = Engine.MakePrefab(shell).transform;
        gc.tankLineBoom = Effect("ShellBlast", 1f);
        gc.yuJIngTX = Effect("MineWarning", 15f);
        gc.yuJIngTX1 = Engine.MakePrefab(Obj("ZoneWarning"));
        gc.MineAperture = Engine.MakePrefab(Obj("MineAperture"));
        // The water root is removed after 10 s; its emitter child's particles last 3 s.
        GameObject water = Obj("Water");
        water.AddComponent<Lifetime>().seconds = 10f;
        Particles(Obj("Waterfall_Emitter_1", water.transform), 3f, true);
        gc.WaterObj = Engine.MakePrefab(water);
        gc.FireObj = Effect("Fire", 5f);

        // The grenade prefab is not stored on the controller; it reaches the game only through
        // weapon 5's Player.
        GameObject grenade = Obj("Grenade");
        Box(grenade, Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f));
        grenade.AddComponent<Rigidbody>();
        grenade.AddComponent<Grenade>().GrenadeEffectObj = Effect("GrenadeBlast", 1f);
        Engine.MakePrefab(grenade);
        // Fourteen weapon prefabs, indexes 0-13, which is why Rig special-cases 5 and 13.
        gc.WeaponPrefabs = new GameObject[14];
        for (int i = 0; i < 14; i++) gc.WeaponPrefabs[i] = Weapon(i, grenade);
        gc.Guns = new GameObject[13];
        // Only slots 0-4 of the 13 get floor guns, each with a PickUpGun-tagged box; slots 5-12
        // stay null.
        for (int i = 0; i < 5; i++)
        {
            GameObject gun = Obj("FloorGun" + i);
            Box(Obj("Collider", gun.transform, tag: "PickUpGun"), Vector3.zero, new Vector3(1f, 0.4f, 0.4f), 0);
            gc.Guns[i] = Engine.MakePrefab(gun);
        }
        GameObject aim = Obj("Aim", tag: "GUI");
        gc.AimTexture1 = aim.AddComponent<GUITexture>();
        // Both aim insets center on (400, 240): 384 + 32/2 = 400 and 380 + 40/2 = 400, so the
        // 40-pixel fire texture surrounds the 32-pixel aim.
        gc.AimTexture1.pixelInset = new Rect(384, 224, 32, 32);
        GameObject aimFire = Obj("AimFire", tag: "GUI");
        gc.AimTexture2 = aimFire.AddComponent<GUITexture>();
        gc.AimTexture2.pixelInset = new Rect(380, 220, 40, 40);
        gc.SniperSight = Obj("SniperSight");
        Obj("Reticle", gc.SniperSight.transform);
        gc.playController = player;
        Obj("GUIScale").AddComponent<CorrectGUIRect>();
    }

    static void BuildEnemyManager()
    {
        EnemyManager em = Obj("EnemyManager").AddComponent<EnemyManager>();
        em.EnemyPrefab = Soldier();
        em.DogPrefab = Dog();
        em.TankPrefab = Tank();
    }

    /// <summary>Head and body colliders under a moving enemy, with the marker the HUD follows.</summary>
    static void Hitboxes(GameObject root, string head, string body, float height)
    {
        // The head box is centered 0.25 below the top; the body box spans ground to height - 0.4.
        // A 1.8 soldier: head at 1.55, body 1.4 tall centered at 0.7. A 0.9 dog: head at 0.65,
        // body 0.5 tall at 0.25.
        Box(Obj("Head", root.transform, 0, height - 0.25f, 0, head), Vector3.zero, new Vector3(0.35f, 0.35f, 0.35f), EnemyLayer);
        Box(Obj("Body", root.transform, 0, (height - 0.4f) / 2f, 0, body), Vector3.zero, new Vector3(0.6f, height - 0.4f, 0.6f), EnemyLayer);
        // The marker stands 0.3 above the top, 2.1 for a soldier.
        Obj("EnemyPoint", root.transform, 0, height + 0.3f, 0, "EnemyPoint");
    }

    static GameObject Soldier()
    {
        // All three enemy kinds share the Gangsters tag.
        GameObject s = Obj("Gangster", tag: "Gangsters");
        s.AddComponent<NavMeshAgent>();
        Anims(s, "idle", "idle", 2f, "crouch_idle", 2f, "walk", 1f, "run", 0.8f, "shoot", 0.4f, "crouch_shoot", 0.4f,
            "stand_reload", 2f, "crouch_reload", 2f, "run_reload", 2f, "die_crouch", 1.5f, "die_FrontDown", 1.5f,
            "die_BackDown", 1.5f, "die_LeftDown", 1.5f, "die_RightDown", 1.5f);
        s.AddComponent<EnemyAnimation>();
        EnemySoundController snd = s.AddComponent<EnemySoundController>();
        snd.AK47ShootClip = Clip("enemy_ak47_shoot"); snd.M4a1ShootClip = Clip("enemy_m4a1_shoot");
        snd.AK47ReloadClip = Clip("enemy_ak47_reload", 2f); snd.M4a1ReloadClip = Clip("enemy_m4a1_reload", 2f);
        Enemy e = s.AddComponent<Enemy>();
        Hitboxes(s, "GangsterHead", "GangsterBody", 1.8f);
        // The Eyes object, 1.6 up and 0.4 forward, serves as both headobj and Head.
        e.headobj = Obj("Eyes", s.transform, 0, 1.6f, 0.4f).transform;
        e.Head = e.headobj.gameObject;
        e.layerMask = SightMask;
        e.ak47Obj = Obj("AK47", s.transform);
        e.m4a1Obj = Obj("M4A1", s.transform);
        e.ak47ShootPos = Obj("ak47ShootPos", e.ak47Obj.transform, 0.2f, 1.3f, 0.8f).transform;
        e.m4a1ShootPos = Obj("m4a1ShootPos", e.m4a1Obj.transform, 0.2f, 1.3f, 0.8f).transform;
        e.fireEffect = Obj("MuzzleFlash", s.transform);
        Particles(e.fireEffect, 0.1f, false);
        e.bfObj = Obj("Skin", s.transform);
        e.bfObj.AddComponent<Renderer>();
        return Engine.MakePrefab(s);
    }

    static GameObject Dog()
    {
        GameObject d = Obj("Dog", tag: "Gangsters");
        // Dogs get speed 3, only run and die clips, and no sound controller.
        d.AddComponent<NavMeshAgent>().speed = 3f;
        Anims(d, "run", "run", 0.6f, "die", 1f);
        d.AddComponent<EnemyAnimation>();
        d.AddComponent<Dog>();
        Hitboxes(d, "DogHead", "DogBody", 0.9f);
        return Engine.MakePrefab(d);
    }

    static GameObject Tank()
    {
        GameObject t = Obj("Tank", tag: "Gangsters");
        t.AddComponent<NavMeshAgent>();
        Anims(t, "idle", "idle", 2f, "run", 1f, "attack", 1f, "die", 2f);
        t.AddComponent<EnemyAnimation>();
        TankSoundController snd = t.AddComponent<TankSoundController>();
        snd.tankgAttack = Clip("tank_attack", 1f); snd.tankDie = Clip("tank_die", 2f); snd.tankRun = Clip("tank_run", 3f);
        Tank tank = t.AddComponent<Tank>();
        // A 3 by 2 by 5 hull tagged as a body and a turret hatch tagged as a head let shots on a
        // tank use the same tags as on soldiers.
        Box(Obj("Hull", t.transform, 0, 1f, 0, "GangsterBody"), Vector3.zero, new Vector3(3f, 2f, 5f), EnemyLayer);
        Obj("EnemyPoint", t.transform, 0, 3.5f, 0, "EnemyPoint");
        GameObject turret = Obj("Turret", t.transform, 0, 2.5f, 0);
        Box(Obj("Hatch", turret.transform, 0, 0.4f, 0, "GangsterHead"), Vector3.zero, new Vector3(1f, 0.6f, 1f), EnemyLayer);
        tank.headobj = turret.transform;
        // fireEffect is the barrel tip, 3.2 ahead of the turret.
        tank.fireEffect = Obj("Barrel", turret.transform, 0, 0, 3.2f).transform;
        // The blast object starts inactive.
        tank.boomEffect = Off(Obj("Boom", t.transform));
        tank.layerMask = SightMask;
        return Engine.MakePrefab(t);
    }
}

/// <summary>Host part: removes an effect after its time, as the scene's effect prefabs do.</summary>
public class Lifetime : MonoBehaviour
{
    /// <summary>
    /// Read once in Start; changing it afterwards does not move the scheduled destruction.
    /// </summary>
    public float seconds = 1f;
    void Start() { Destroy(gameObject, seconds); }
}
