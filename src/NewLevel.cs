/*
 * Holds one level's enemy spawn points, player start and gun pickup point.
 */
using UnityEngine;

public class NewLevel : MonoBehaviour
{
    public Transform[] enemyPoints;
    public Transform playerPoint;
    public GameObject pickUpGunPoint;

    void Start()
    {
    }

    void Update()
    {
    }
}
