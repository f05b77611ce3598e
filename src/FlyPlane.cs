using UnityEngine;

public class FlyPlane : MonoBehaviour {

    public Transform startPoint;
    public Transform endPoint;
    public Transform dropPoint;
    public Camera mainCamera;
    public GameObject playerObj;
    public GameObject player;
    public DropDownMan pl;
    public UIButton jumpBtn;
    public UIButton openBtn;
    public UISprite blackImg;

    public float speed;

	// Use this for initialization
	void Start () {
        // The camera rides with the plane until GetPlayer moves it onto the spawned player.
        mainCamera.transform.SetParent(this.transform);
        transform.LookAt(endPoint);
        
	}
	
	// Update is called once per frame
	void Update () {
        if (transform.position == endPoint.position)
        {
            return;
        }
        // Moves speed units per frame toward the endPoint, without Time.deltaTime scaling, and
        // stops on it.
        transform.position = Vector3.MoveTowards(transform.position, endPoint.position, speed);
	}

    public void OnJumpButtonClick()
    {
        // Records the plane's pose at the moment of the jump; GetPlayer later spawns the player
        // there.
        dropPoint.transform.position = this.transform.position;
        dropPoint.transform.rotation = this.transform.rotation;
        blackImg.gameObject.SetActive(true);
        jumpBtn.gameObject.SetActive(false);
        // The man is spawned once the screen has gone black.
        Invoke("GetPlayer", 0.5f);
    }

    public void GetPlayer()
    {
         player = GameObject.Instantiate(playerObj, dropPoint.transform.position, dropPoint.transform.rotation) as GameObject;
         pl = player.GetComponent<DropDownMan>();
         openBtn.gameObject.SetActive(true);
         // The camera moves from the plane onto the player and snaps to its cameraPoint.
         mainCamera.transform.SetParent(player.transform);
         mainCamera.transform.position = pl.cameraPoint.position;
         mainCamera.transform.rotation = pl.cameraPoint.rotation;
    }
}
