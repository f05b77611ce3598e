/*
 * Runs a timed mine. Starting from Awake, it counts whole seconds and shows the time left in the
 * game UI, beeping faster near the end. At the limit it explodes and deactivates itself. The blast
 * hides nearby wood and broadcasts a game-over event when the player is close.
 */
using UnityEngine;

public class MineManager : MonoBehaviour {
	
	public static MineManager _instance;
	//int
	int CountDownTime;
	private int CountDown = 15;

	float PeopleStartTime;
	float PeopleStayTime;
	float PlayerTime;
	float TheSliderValue;

    int timedown;
    public float TimeForDismantle;

    public GameObject Fire;

    private void Awake()
	{
		_instance=this;
        timedown = 14;
		PlayerTime=Time.time;
	}

	void MineBomb(){
        
        UIGameIn.instance.Refresh();
        Camera.main.transform.GetComponent<CameraShake>().shake = 0.15f;
		AudioManager . instance . ExplodeAudio ();

		GameObject Player = GameObject . FindGameObjectWithTag ("Player");

        GameObject[] woods = GameObject.FindGameObjectsWithTag("wood");
        foreach (GameObject wood in woods)
        {
            // Only wood within 1 unit is removed, while the player is caught up to 19 units away.
            if (Vector3.Distance(wood.transform.position, this.transform.position) <= 1)
            {
                wood.SetActive(false);
            }
        }
        if (Vector3.Distance (Player.transform.position, this.transform.position) <= 19) 
		{
            // Sent through Messenger<bool>, so listeners must be registered with that signature.
            Messenger<bool>.Broadcast("showGameOver", false);
        }
	}
	void Start() {
		
	}
	void Update () {
        // Truncated to whole seconds: 3.7 s elapsed gives 3, shown as 12 seconds left.
        CountDownTime = (int)(Time.time - PlayerTime);
        if (CountDownTime >= CountDown)
        {
            this.Fire.SetActive(true);
            
            UIGameIn.instance.TimeDownHostages.SetActive(false);
            MineBomb();
            // Deactivating stops further Update calls, so the blast happens once.
            gameObject.SetActive(false);
        }
        else
        {
            UIGameIn.instance.TimeDownHostages.SetActive(true);
            UIGameIn.instance.TimeUilabel.text = CountDown - CountDownTime + " SEC TO MOVE AWAY FROM THE MINE!";
        }
        // Matches once per second because timedown drops on each match: the slow beep plays at 14
        // down to 6 seconds left, the fast one at 5 down to 2, none at 1 or 0.
        if (CountDown - CountDownTime == timedown)
        {
            if (timedown > 5)
            {
                timedown--;
                AudioManager.instance.BombAudio();
                
                
            }
            else if (timedown > 1)
            {
                timedown--;
                AudioManager.instance.BombFastAudio();
            }
            
        }
    }
}
