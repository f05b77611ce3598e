using UnityEngine;

/// <summary>
/// The fire button: the player fires while it is held.
/// </summary>
public class FireBtnEvent : MonoBehaviour
{
    /// <summary>
    /// Set once the player has hit an enemy; enemies then take up their fight roles.
    /// </summary>
    public static bool isUserShoot;

    void OnPress(bool isPressed)
    {
        Player.isPressedFire = isPressed;
    }
}
