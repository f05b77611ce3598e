using UnityEngine;

/// <summary>
/// The parts of the level page: one slot a level with its number, label and lock, and the cursor
/// on the picked level. UIMenuBase.SelectLevelSelect fills them.
/// </summary>
public class LevelSelectControl : MonoBehaviour
{
    public GameObject SelectCursor;
    public UILabel[] Nums;
    public GameObject[] Levels;
    public UILabel[] Levels_label;
    public GameObject[] Locks;
}
