using UnityEngine;

/// <summary>
/// Keyboard practice mode: flashes the trick and stance icons when E or Q is pressed and moves the
/// joystick with horizontal input.
/// </summary>
public class GUI_Immitator : MonoBehaviour
{

    public GUIManager manager;

    Vector3 trickSize, stanceSize;
    float trickFade = 1;
    float stanceFade = 1;

    float trickScale = 1;
    float stanceScale = 1;

    void Start()
    {
        trickSize = manager.trickImage.rectTransform.localScale;
        stanceSize = manager.changeStanceImage.rectTransform.localScale;
    }

    void Update()
    {
        // Set every frame so the hero keeps reading the keyboard while this component is active.
        Hero.instance.useKeys = true;

        // When trickFade is 0 the scale is 1.3; at trickFade 0.3 or more it is back to 1. The fade
        // uses last frame's trickFade.
        trickScale = Mathf.MoveTowards(1.3f, 1, trickFade);
        stanceScale = Mathf.MoveTowards(1.3f, 1, stanceFade);

        Color highlight = new Color(1, 0.75f, 0.2f, 1);

        // The trick highlight fades in about a third of a second; the stance highlight on
        // stanceFade takes a full second.
        trickFade = Mathf.MoveTowards(trickFade, 1, Time.deltaTime * 3);
        manager.trickImage.color = Color.Lerp(highlight, Color.white, trickFade);
        manager.trickImage.rectTransform.localScale = trickSize * trickScale;
        manager.changeStanceImage.rectTransform.localScale = stanceSize * stanceScale;

        if (Input.GetKeyDown(KeyCode.E)) trickFade = 0;


        stanceFade = Mathf.MoveTowards(stanceFade, 1, Time.deltaTime);
        manager.changeStanceImage.color = Color.Lerp(highlight, Color.white, stanceFade);

        if (Input.GetKeyDown(KeyCode.Q)) stanceFade = 0;

        float h = Hero.instance.inputH;

        manager.joyStick.position = Vector3.one * 200 + Vector3.right * h * 50;
        manager.joyStick.gameObject.SetActive(true);
    }
}
