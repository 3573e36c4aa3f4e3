/*
 * Boss health display: Awake registers the component in a static slot and hides the canvas, and
 * SetHPBar scales the bar to the health fraction.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossUI : MonoBehaviour
{
    public Image hpBar;
    public static BossUI instance;
    public Image icon;
    public GameObject canvas;

    private void Awake()
    {
        instance = this;
        DisableGUI();
    }
    void Update()
    {

    }
    public void DisableGUI()
    {
        if (canvas)
        {
            canvas.SetActive(false);
        }
    }
    public void EnableGUI()
    {
        canvas.SetActive(true);
    }
    
    public void SetIcon(Sprite iconT)
    { 
         icon.sprite = iconT;
    }
    public void SetHPBar(float current, float max)
    {
        Vector3 v = Vector3.one;
        v.x = current / max;
        // Keeps the bar within full width: 150 of 100 gives 1, and -20 of 100 gives 0.
        v.x = Mathf.Clamp(v.x, 0, 1);
        hpBar.rectTransform.localScale = v;
    }
}
