/*
 * Runs a hostage rescue trigger. Once isCanTrigger is set and a collider tagged "Player" enters,
 * it starts the next phase and disables its own GameObject.
 */
using UnityEngine;

public class HostageMgr : MonoBehaviour
{
    public static HostageMgr _instance;

    public bool isCanShootWater = false;

    public GameObject _fireObj;

    public bool isCanTrigger=false;
    // Use this for initialization
    void Start()
    {
        // Each instance overwrites this static field in Start, so the last one to start is the one
        // kept.
        _instance = this;
    }

    // Update is called once per frame
    void Update()
    {
	
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player")&&isCanTrigger)
        {
            _fireObj.SetActive(true);
            GameController.isInstallMine = true;
            // Disabling this object stops later triggers, but the lines after it in this call
            // still run.
            gameObject.SetActive(false);
            isCanShootWater = true;
            UIGameIn.instance.Tips.SetActive(true);
            UIGameIn.instance.TimeDownHostages.SetActive(true);
            for (int i = 0; i < UIGameIn.instance.buttonObj.Length; i++)
            {
                UIGameIn.instance.buttonObj[i].SetActive(false);
            }
        }
    }
}
