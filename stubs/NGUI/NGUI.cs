// Stand-in for the NGUI user-interface library: labels, sprites, sliders, buttons, the UI camera's hit test and the alpha tween.
using UnityEngine;

/// <summary>Something drawn on the UI: it has a colour.</summary>
public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

/// <summary>sliderValue and value are one number, from 0 to 1.</summary>
public class UISlider : MonoBehaviour
{
    public float value;
    public float sliderValue { get { return value; } set { this.value = Mathf.Clamp01(value); } }
}

/// <summary>A disabled button takes no click.</summary>
public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}

/// <summary>Sends its function to its target when its button is clicked.</summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (target != null) target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>Hit test of the UI: active objects with a UI part and a box collider, laid out in screen pixels.</summary>
public class UICamera : MonoBehaviour
{
    public static RaycastHit lastHit;

    public static bool Raycast(Vector3 screenPos)
    {
        bool found = false;
        foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
        {
            if (!box.enabled || box.GetComponent<UIWidget>() == null && box.GetComponent<UIButton>() == null && box.GetComponent<UISlider>() == null) continue;
            Vector3 c = box.transform.position + box.center;
            Vector3 h = Vector3.Scale(box.size, box.transform.lossyScale) * 0.5f;
            if (screenPos.x < c.x - h.x || screenPos.x > c.x + h.x || screenPos.y < c.y - h.y || screenPos.y > c.y + h.y) continue;
            lastHit = new RaycastHit { collider = box, point = screenPos };
            found = true;
        }
        return found;
    }
}

/// <summary>Fades the colour of its widget from one alpha to another over its duration.</summary>
public class TweenAlpha : MonoBehaviour
{
    public float from = 1f;
    public float to = 0f;
    public float duration = 1f;
    float startTime;
    bool playing;

    public void ResetToBeginning() { playing = false; SetAlpha(from); }
    public void PlayForward() { startTime = Time.time; playing = true; }

    void Update()
    {
        if (!playing) return;
        float t = duration > 0 ? Mathf.Clamp01((Time.time - startTime) / duration) : 1f;
        SetAlpha(from + (to - from) * t);
        if (t >= 1f) playing = false;
    }

    void SetAlpha(float a)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = new Color(w.color.r, w.color.g, w.color.b, a);
    }
}
