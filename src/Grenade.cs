/*
 * On its first collision with anything not named box, the grenade spawns its effect, damages every
 * Gangsters object within 5 units and pushes it away, and damages Medical objects in the same
 * range. It then destroys itself and broadcasts a play data refresh.
 */
using UnityEngine;

public class Grenade : MonoBehaviour
{
    public GameObject GrenadeEffectObj;

    private bool isDestroyed = false;
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name != "box" && !isDestroyed)
        {
            // Set at once so that further collisions before the object is gone do nothing.
            isDestroyed = true;
            Instantiate(GrenadeEffectObj, transform.position, Quaternion.identity);
            GameObject[] gangsters = GameObject.FindGameObjectsWithTag("Gangsters");
            GameObject[] medicalbox = GameObject.FindGameObjectsWithTag("Medical");

            for (int i = 0; i < gangsters.Length; i++)
            {
                GameObject other = gangsters[i];
                float distance = Vector3.Distance(other.transform.position, transform.position);
                if (distance <= 5)
                {
                    Vector3 v = Vector3.Normalize(other.transform.position - transform.position);
                    // Lifts the push by setting y to the larger horizontal component, e.g.
                    // direction (0.6, 0, 0.8) becomes (0.6, 0.8, 0.8).
                    if (Mathf.Abs(v.z) > Mathf.Abs(v.x))
                    {
                        v.y = Mathf.Abs(v.z);
                    }
                    else
                    {
                        v.y = Mathf.Abs(v.x);
                    }
                    other.SendMessage("ApplyDamage", false);
                    Rigidbody rb = other.AddComponent("Rigidbody") as Rigidbody;
                    rb.mass = 10;
                    // The force scales v by 5000 × (10 - d) × 0.1, giving 5000 at distance 0 and
                    // 2500 at the 5-unit edge.
                    other.rigidbody.AddForce(v * 5000 * (10 - distance) * 0.1f);
                }
            }
            for (int i = 0; i < medicalbox.Length; i++)
            {
                GameObject other = medicalbox[i];
                float distance = Vector3.Distance(other.transform.position, transform.position);
                if (distance <= 5)
                {
                    other.SendMessage("ApplyDamage");
                }
            }
            DestroyObject(gameObject);

			Messenger.Broadcast("updatePlayData");
        }
    }
}
