/*
 * Plays a weapon model's legacy Animation clips and tracks when it may attack again. Draw, reload
 * and shoot calls clear canAttack; Update sets it back once idle or walk plays or nothing plays,
 * sends setShoot true up the hierarchy, and falls back to idle when nothing plays. For
 * Data.ShiYongQiang 5, shoot1 runs a timed chain: pullpin, then throw after 1.2 seconds, then
 * deploy 0.5 seconds later.
 */
using UnityEngine;

public class GunAnimation : MonoBehaviour
{
    private bool canAttack = true;

    void Awake()
    {
        // Stops any clip set to play automatically, so nothing runs before the first call.
        animation.Stop();
    }

    void DeployBomb()
    {
        canAttack = false;
        // animation.clip is the default clip, not the one playing; deploy is skipped when the
        // default is draw.
        if (animation.clip.name.Equals("draw"))
        { }
        else
        {
            if (!IsHaveAnimationClip("deploy"))
            {
                return;
            }
            animation.CrossFade("deploy");
        }
    }

    public bool IsHaveAnimationClip(string str)
    {
        // Gathers the names of all states and returns true on an exact match, so callers return
        // without playing when a clip is missing.
        int count = animation.GetClipCount();
        string[] names = new string[count];
        int i = 0;
        foreach (AnimationState state in animation)
        {
            names[i] = state.name;
            i++;
        }

        foreach (string name in names)
        {
            if (name.Equals(str))
            {
                return true;
            }
        }
        return false;
    }

    public void draw()
    {
        if (Data.ShiYongQiang == 5)
        {
            DeployBomb();
        }
        else
        {
            canAttack = false;
            // A default clip of deploy skips the draw clip, mirroring DeployBomb.
            if (animation.clip.name.Equals("deploy"))
            { }
            else
            {
                if (!IsHaveAnimationClip("draw"))
                {
                    return;
                }
                animation["draw"].speed = 0.83f;
                animation.Play("draw");
            }
        }
    }

    public void idle()
    {
        if (!IsHaveAnimationClip("idle"))
        {
            return;
        }
        animation["idle"].speed = 1.5f;
        animation.CrossFade("idle", 0.2f);
    }

    void InsertShell()
    {
        // insert, start_reload, reload and shoot_empty are played without an IsHaveAnimationClip
        // check, so those clips must exist.
        animation["insert"].speed = 2f;
        animation.Play("insert");
        SendMessageUpwards("InsertshellSound");
    }

    void PullinBomb()
    {
        animation["pullpin"].speed = 1.5f;
        animation.CrossFade("pullpin");
        Invoke("throwBomb", 1.2f);
    }

    public void reload()
    {
        if (Data.ShiYongQiang == 5)
        {
            // Index 5 plays no reload clip; only canAttack is cleared.
            canAttack = false;
        }
        else
        {
            canAttack = false;
            animation.Play("reload");
        }
    }

    public void walk()
    {
        if (!IsHaveAnimationClip("walk"))
        {
            return;
        }
        // Walk only replaces idle, run or a stopped animation, so shooting or reloading is not cut
        // off; run below follows the same rule.
        if ((!animation.isPlaying) || animation.IsPlaying("idle") || animation.IsPlaying("run"))
        {
            animation.CrossFade("walk", 0.2f);
        }
    }

    public void run()
    {
        if (!IsHaveAnimationClip("run"))
        {
            return;
        }
        if ((!animation.isPlaying) || animation.IsPlaying("idle") || animation.IsPlaying("walk"))
        {
            animation.CrossFade("run", 0.2f);
        }
    }

    public void shoot1()
    {
        if (Data.ShiYongQiang == 5)
        {
            PullinBomb();
        }
        else
        {
            canAttack = false;
            // Stopping first restarts shoot from its beginning, even if it was already playing.
            animation.Stop();
            animation["shoot"].speed = 0.85f;
            animation.Play("shoot");
        }
    }

    public void shootEmpty()
    {
        animation.Stop();
        animation.Play("shoot_empty");
    }

    public void shootFast()
    {
        animation["shoot"].speed = 2.5f;
        animation.Play("shoot");
    }

    public void shootJump()
    {
        if (!IsHaveAnimationClip("jump"))
        {
            return;
        }
        animation["jump"].speed = 1.6f;
        animation.CrossFade("jump");
    }

    void StartReload()
    {
        animation.Play("start_reload");
    }

    void throwBomb()
    {
        animation["throw"].speed = 1.5f;

        animation.CrossFade("throw");

        Invoke("DeployBomb", 0.5f);
    }

    void Update()
    {
        if (!canAttack)
        {
            // Walk counts as ready too, so moving does not block the next shot.
            if (animation.IsPlaying("idle") || animation.IsPlaying("walk") || !animation.isPlaying)
            {
                canAttack = true;
                gameObject.SendMessageUpwards("setShoot", true);

            }
        }
        if (!animation.isPlaying)
        {
            // Runs on every frame that nothing plays, returning the gun to idle.
            Invoke("idle", 0);
        }
    }
}
