using UnityEngine;

/// <summary>
/// Shows the 3D model of one weapon in the store and hides the others.
/// </summary>
public class Show3dGunsCtrl : MonoBehaviour
{
    public static Show3dGunsCtrl instance;

    public GameObject[] guns;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// -1 hides every model.
    /// </summary>
    public void ShowGunById(int id)
    {
        for (int i = 0; i < guns.Length; i++)
        {
            guns[i].SetActive(i == id);
        }
    }
}
