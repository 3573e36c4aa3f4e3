/*
 * Shows or hides the control-helper icons and keeps their sprites matched to whether the hero is
 * on a skate. Awake publishes the instance, and Start applies the saved helpersHidden setting.
 * Update compares a cached skate flag with the hero's and swaps sprites only when they differ.
 * Show and Hide write the setting back. Special mode replaces the first three icons with the
 * special attack icon.
 */
using UnityEngine;

public class GUI_Zone_Helper : MonoBehaviour
{
    /// <summary>
    /// Starts false, so if the hero begins on a skate the first Update swaps all sprites to the
    /// skate versions.
    /// </summary>
    bool skateState;

    [System.Serializable]
    public class Icon
    {
        public UnityEngine.UI.Image image;
        public Sprite onSkate, onLegs;
        public bool on = true;
    }

    /// <summary>
    /// Switching attack icons uses indices 0 to 2, so at least three entries are needed.
    /// </summary>
    public Icon[] icons;

    bool show;

    public static GUI_Zone_Helper instance;

    public GameObject specialAttackIcon;

    bool special;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (!Game.instance.progressData.settings.helpersHidden)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    void Update()
    {
        if (skateState != Hero.instance.onSkate)
        {
            SetIcons();
        }
    }

    public void ChangeShowState()
    {
        if (show)
            Hide();
        else
            Show();
        
    }

    /// <summary>
    /// Only icons flagged on are activated; in special mode the first three are then hidden again
    /// in favour of the special icon.
    /// </summary>
    public void Show()
    {
        show = true;

        foreach (Icon icon in icons)
        {
            if (icon.on)
                icon.image.gameObject.SetActive(true);
            else
            {
                icon.image.gameObject.SetActive(false);
            }
        }

        if (special)
        {
            SwitchToSpecialAttackIcon();
        }

        Game.instance.progressData.settings.helpersHidden = false;
    }

    public void Hide()
    {
        show = false;

        foreach (Icon icon in icons)
        {
            icon.image.gameObject.SetActive(false);
        }

        // Show turns it back on while special is set.
        if (special)
            specialAttackIcon.SetActive(false);

        Game.instance.progressData.settings.helpersHidden = true;
    }

    void SetIcons()
    {
        foreach (Icon icon in icons)
        {
            if (Hero.instance.onSkate)
            {
                icon.image.sprite = icon.onSkate;
            }
            else
            {
                icon.image.sprite = icon.onLegs;
            }
        }

        skateState = Hero.instance.onSkate;
    }

    public void SwitchToSpecialAttackIcon()
    {
        special = true;
        specialAttackIcon.SetActive(true);
        icons[2].image.gameObject.SetActive(false);
        icons[1].image.gameObject.SetActive(false);
        icons[0].image.gameObject.SetActive(false);
    }

    public void SwitchToBasicAttackIcon()
    {
        special = false;
        specialAttackIcon.SetActive(false);
        icons[2].image.gameObject.SetActive(true);
        icons[1].image.gameObject.SetActive(true);
        icons[0].image.gameObject.SetActive(true);
    }

    /// <summary>
    /// Turns every icon back on, leaves special mode, refreshes sprites for the current stance and
    /// shows the helpers, which saves helpersHidden as false.
    /// </summary>
    public void Reset()
    {
        foreach (Icon icon in icons)
        {
            icon.on = true;
        }

        SwitchToBasicAttackIcon();

        SetIcons();

        Show();
    }

    public bool IsShow()
    {
        return show;
    }
}
