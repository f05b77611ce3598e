using UnityEngine;

public class DropDownMan : MonoBehaviour {

    public Transform cameraPoint;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Resets the local rotation every frame so the figure never tilts or spins.
        transform.localEulerAngles = new Vector3(0f, 0f, 0f);
	}
}
