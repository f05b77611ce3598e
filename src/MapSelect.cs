using UnityEngine;

/// <summary>
/// The map page of the map select screen.
/// </summary>
public class MapSelect : MonoBehaviour
{
}
