/*
 * Exposes the last awakened instance statically, holding the per-level layouts and one custom
 * layout.
 */
using UnityEngine;

public class NewLevelMgr:MonoBehaviour
{
    public static  NewLevelMgr _instance;

    public NewLevel[] levelConfigs;
    public NewLevel customLevelConfigs;


    private void Awake()
    {
        _instance = this;
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
