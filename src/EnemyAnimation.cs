using UnityEngine;

/// <summary>
/// Plays a soldier's (or tank's) clips by name for Enemy and Tank, and tells Enemy when a reload
/// clip has ended.
/// </summary>
public class EnemyAnimation : MonoBehaviour
{
    string reloadAnimName;

    public void playAnimByName(string animName)
    {
        if (animation[animName] == null)
        {
            return;
        }
        animation.CrossFade(animName);
        reloadAnimName = animName.EndsWith("_reload") ? animName : null;
    }

    void Update()
    {
        if (reloadAnimName != null && !animation.IsPlaying(reloadAnimName))
        {
            reloadAnimName = null;
            SendMessage("ReloadComplete", SendMessageOptions.DontRequireReceiver);
        }
    }
}
