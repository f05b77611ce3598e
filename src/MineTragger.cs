/*
 * Handles the player's zone around a mine point. Entering shows the mine button and leaving hides
 * it. While the player stays inside with UIGameIn.isInstanceMine set, the zone switches itself
 * off, activates MinePoint with a warning effect and counts the mine. Whichever handler sees the
 * flag first clears it, so one request places at most one mine.
 */
using UnityEngine;

public class MineTragger : MonoBehaviour {
	public GameObject MinePoint;

	void Awake()
	{
		// Warning effect parented to the zone, so it goes inactive with it.
		GameObject yujingEm1 = Instantiate (GameController.instance.yuJIngTX1, transform.position, Quaternion.identity) as GameObject;
		yujingEm1.transform .parent = transform;

	}
	
	void OnTriggerEnter(Collider other){
		if (other . tag. Equals("Player")) {
			UIGameIn.instance.mineHand.SetActive(true);
            UIGameIn.instance.mineHand.transform.FindChild("sprite").GetComponent<UISprite>().spriteName= "cs3";
        }
	}

	void OnTriggerExit(Collider other){
        if (other.tag.Equals("Player"))
        {
           
			UIGameIn.instance.mineHand.SetActive(false);
			if(UIGameIn.instance.isInstanceMine){
				gameObject . SetActive( false);
				UIGameIn.instance.isInstanceMine=false;
			}

        }
	}

	void OnTriggerStay(Collider other)
	{
		if (other.tag.Equals ("Player") && UIGameIn.instance.isInstanceMine) {
				gameObject . SetActive( false);
				UIGameIn.instance.isInstanceMine=false;

				// Re-points the shared mine button at its switch action once the mine is placed.
				UIGameIn.instance.mineHand.GetComponent<GameInButtonMgr>().function = GameInButtonMgr.ButtonFunction.SwitchMine;
			MinePoint.SetActive(true);
			GameObject yujingEm = Instantiate (GameController.instance.yuJIngTX, MinePoint.transform.position, Quaternion.identity) as GameObject;
			yujingEm.transform .parent = 
			MinePoint.transform . FindChild( "Box001w"). transform;
			Vector3 position=yujingEm.transform.position;
            // Lowered by 1 unit except under a parent named EnemyHoleSide; applied after
            // parenting, so it is a world position.
            if(!MinePoint.transform.parent.name.Equals("EnemyHoleSide"))
            {
                position = new Vector3(yujingEm.transform.position.x, yujingEm.transform.position.y-1, yujingEm.transform.position.z);
            }
            yujingEm.transform.position =position;

            Data.MineNums++;
        }
	}

	void Start () {
		

	}

	void Update () {
		
	}
}
