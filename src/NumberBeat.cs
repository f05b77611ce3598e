/*
 * Counts a UILabel up from zero to the number it showed when enabled, in about one second, then
 * sets the exact value.
 */
using System;
using UnityEngine;

public class NumberBeat : MonoBehaviour
{
    private float number;
    private float BeatNumber=0;
    private float speedBeat;



    void Start()
    {
    }

    void OnEnable()
    {

        BeatNumber = 0;
        // float.Parse throws on non-numeric text; zero or less skips counting and is shown at
        // once.
        number= float.Parse(GetComponent<UILabel>().text);
        // The rate is the full value per second: 50 reaches 25 after half a second.
        speedBeat =number/ 1;
    }


    void Update()
    {
        
        if (BeatNumber < number)
        {
            BeatNumber += speedBeat * Time.deltaTime;
            GetComponent<UILabel>().text = ""+Math.Round(BeatNumber);
            
        }
        else
        {
            GetComponent<UILabel>().text = ""+ number;
            

        }

    }
}
