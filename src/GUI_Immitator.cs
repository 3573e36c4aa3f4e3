using UnityEngine;

/// <summary>
/// Keyboard practice mode: flashes the trick and stance icons when E or Q is pressed and moves the
/// joystick with horizontal input.
/// </summary>
public class GUI_Immitator : MonoBehaviour
{

    public GUIManager manager;

    Vector3 stSize1, stSize2;
    float t = 1;
    float t2 = 1;

    float scale = 1;
    float scale2 = 1;

    void Start()
    {
        stSize1 = manager.trickImage.rectTransform.localScale;
        stSize2 = manager.changeStanceImage.rectTransform.localScale;
    }

    void Update()
    {
        // Set every frame so the hero keeps reading the keyboard while this component is active.
        Hero.instance.useKeys = true;

        // When t is 0 the scale is 1.3; at t 0.3 or more it is back to 1. The fade uses last
        // frame's t.
        scale = Mathf.MoveTowards(1.3f, 1, t);
        scale2 = Mathf.MoveTowards(1.3f, 1, t2);

        Color col = new Color(1, 0.75f, 0.2f, 1);

        // The trick highlight fades in about a third of a second; the stance highlight on t2 takes
        // a full second.
        t = Mathf.MoveTowards(t, 1, Time.deltaTime * 3);
        manager.trickImage.color = Color.Lerp(col, Color.white, t);
        manager.trickImage.rectTransform.localScale = stSize1 * scale;
        manager.changeStanceImage.rectTransform.localScale = stSize2 * scale2;

        if (Input.GetKeyDown(KeyCode.E)) t = 0;


        t2 = Mathf.MoveTowards(t2, 1, Time.deltaTime);
        manager.changeStanceImage.color = Color.Lerp(col, Color.white, t2);

        if (Input.GetKeyDown(KeyCode.Q)) t2 = 0;

        float h = Hero.instance.inputH;

        manager.joyStick.position = Vector3.one * 200 + Vector3.right * h * 50;
        manager.joyStick.gameObject.SetActive(true);
    }
}
