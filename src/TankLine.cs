/*
 * Moves a projectile straight ahead and explodes it on its first trigger contact. On contact it
 * spawns the blast effect, and if the player is within boomRange it sends ApplyDamage with a fixed
 * 23 and a push direction. The projectile then destroys itself.
 */
using UnityEngine;

public class TankLine : MonoBehaviour {

	/// <summary>
	/// 移动速度
	/// </summary>
	public float MSpeed = 10f;
	public float boomRange = 5f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Translate works in local space, so the projectile keeps the heading it was spawned with.
		transform.Translate (Vector3.forward * MSpeed * Time.deltaTime);
	}
	void OnTriggerEnter(Collider other)
		{
		Vector3 hitPos = transform.position;
			Instantiate(GameController.instance.tankLineBoom, hitPos, Quaternion.identity);
		GameObject playerObj = GameObject.Find("_Player");
		// The range is measured from the projectile's position to the player's position, whatever
		// the projectile hit.
		if(playerObj != null &&
		   Vector3.Distance(transform.position,playerObj.transform.position) < boomRange)
		{
			// Unit vector from the blast to the player, passed on as the push direction.
			Vector3 fvector = playerObj.transform.position - transform.position;
			fvector.Normalize();
			playerObj.SendMessage("ApplyDamage", 23,SendMessageOptions.DontRequireReceiver);
			playerObj.SendMessage("BoomPlayerInit", fvector,SendMessageOptions.DontRequireReceiver);
		}
		
		
		Destroy (this.gameObject);
	}
}
