/*
 * Plays weapon sound effects through one AudioSource that Awake adds to this GameObject. Each
 * sound method swaps that source's clip and plays it, so any newer sound cuts off the one still
 * playing. Nothing plays while Data.ShenyinKai is false, and shooting and reloading are also
 * skipped when Data.ShiYongQiang equals 11. Multi-step sequences are chained with Invoke by method
 * name, so renaming those methods silently breaks the chain.
 */
using UnityEngine;

public class GunSoundControl : MonoBehaviour {
    public Data.GunType GType;
    public AudioClip ShootAudioClip;
    public AudioClip ClipInAudioClip;//弹夹进入 声音素材
    public AudioClip ClipOutAudioClip;//弹夹退出 声音素材
    public AudioClip BoltpullAudioClip;//枪机拉伸素材
    public AudioClip BoltslapAudioClip;//枪机 打扰素材
    public AudioClip ReadyAudioClip;//Ready 声音素材
    public AudioClip InsertShellAudioClip;//插入子弹 声音素材
    public AudioClip DeployAudioClip;//架设 声音素材（狙击枪架设）
    AudioSource source;
    void Awake() {
        // Awake must run before any sound method, otherwise source is still null when Play is
        // called.
        source = gameObject.AddComponent<AudioSource>();
        source.loop = false;//关闭循环播放
        source.playOnAwake = false;//关闭自动播放
        source.clip = ShootAudioClip;
        source.volume = 1f;
    }
    /// <summary>
    /// 开火声音
    /// </summary>
    public void ShootSound() {
        if (!Data.ShenyinKai || Data.ShiYongQiang == 11) {//沙鹰开火声音，是否已经取消 
            return;
        }
        source.clip = ShootAudioClip;
        source.Play();
        // Only SnipeRifle1 and SnipeRifle2 queue a bolt pull: a shot at time t plays the bolt pull
        // at t+0.6 s, which checks Data.ShenyinKai again when it fires.
        if (GType == Data.GunType.SnipeRifle1 || GType == Data.GunType.SnipeRifle2) {
            Invoke("BoltpullSound", 0.6f);
        }
    }
    public void ReloadSound() {
        if (!Data.ShenyinKai || Data.ShiYongQiang == 11) {//沙鹰开火声音
            return;
        }
        // GType values other than the five sniper types play nothing on reload.
        switch (GType) {

            // SnipeRifle1 plays clip-out at once and clip-in 1.1 s later; SnipeRifle2 to 5 play
            // clip-out at 0.1 s and clip-in at 1.1 s.
            case Data.GunType.SnipeRifle1://更换子弹素材
                ClipOutSound();
                break;
            case Data.GunType.SnipeRifle2:
                Invoke("ClipOutSound", 0.1f);
                break;
            case Data.GunType.SnipeRifle3:
                Invoke("ClipOutSound", 0.1f);
                break;
            case Data.GunType.SnipeRifle4:
                Invoke("ClipOutSound", 0.1f);
                break;
            case Data.GunType.SnipeRifle5:
                Invoke("ClipOutSound", 0.1f);
                break;

        }
    }
    /// <summary>
    /// 声音实现,退出弹夹
    /// </summary>
    void ClipOutSound() {
        // No Data.ShenyinKai check here; ReloadSound and ReadySound test it before scheduling
        // this.
        source.clip = ClipOutAudioClip;
        source.Play();
        switch (GType) {
            case Data.GunType.SnipeRifle1:
                Invoke("ClipInSound", 1.1f);
                break;
            case Data.GunType.SnipeRifle2:
                Invoke("ClipInSound", 1f);
                break;
            case Data.GunType.SnipeRifle3:
                Invoke("ClipInSound", 1f);
                break;
            case Data.GunType.SnipeRifle4:
                Invoke("ClipInSound", 1f);
                break;
            case Data.GunType.SnipeRifle5:
                Invoke("ClipInSound", 1f);
                break;
        }
    }
    /// <summary>
    /// 声音实现,进入弹夹
    /// </summary>
    void ClipInSound() {
        source.clip = ClipInAudioClip;
        source.Play();
    }
    /// <summary>
    /// 拉动枪栓,枪机拉伸
    /// </summary>
    public void BoltpullSound() {
        if (!Data.ShenyinKai) {//收音器，是否已经取消 
            return;
        }
        source.clip = BoltpullAudioClip;
        source.Play();
    }
    /// <summary>
    /// 枪栓归位，枪机打扰
    /// </summary>
    void BoltslapSound() {
        if (!Data.ShenyinKai) {//收音器，是否已经取消 
            return;
        }
        source.clip = BoltslapAudioClip;
        source.Play();
    }
    /// <summary>
    /// 分解动作音效
    /// </summary>
    void ReadySound() {
        if (!Data.ShenyinKai) {//收音器，是否已经取消 
            return;
        }
        source.clip = ReadyAudioClip;
        source.Play();
        // Chains into the reload sequence: clip-out 1 s after the ready sound, then clip-in at a
        // delay chosen by GType.
        Invoke("ClipOutSound", 1f);
    }
    void DeploySound() {
        if (!Data.ShenyinKai) {//收音器，是否已经取消 
            return;
        }
        source.clip = DeployAudioClip;
        source.Play();
    }
    /// <summary>
    /// 插入子弹音效
    /// </summary>
    public void InsertshellSound() {
        if (!Data.ShenyinKai) {//收音器，是否已经取消 
            return;
        }
        source.clip = InsertShellAudioClip;
        source.Play();
    }
}
