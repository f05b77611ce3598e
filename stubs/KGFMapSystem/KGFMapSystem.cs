// Stand-in for the KGFMapSystem minimap asset: the scripts only show and hide its object.
using UnityEngine;

public class KGFMapSystem : MonoBehaviour
{
}
