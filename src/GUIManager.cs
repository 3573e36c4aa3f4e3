/*
 * Runs the game's on-screen interface and turns touch and button events into input on the Hero
 * singleton. Awake registers the shared instance and sets the starting visibility of the menu, HUD
 * and black screen. Update then refreshes the health and energy bars, counters and stance icons
 * every frame, times how long the left sensor is held, and, when joystick mode is on, maps the
 * pointer captured by SetSensors into Hero.inputH and inputV. Its public methods serve UI buttons
 * and other scripts: they pause, fade the screen, show the die, win and unlock screens, and start
 * hits, jumps, blocks and special tricks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.Events;

public class GUIManager : MonoBehaviour
{
    /// <summary>
    /// Set by OpenMenu and cleared by CloseMenu, by the three trick methods and by any release of
    /// the left mouse button seen in Update.
    /// </summary>
    public bool menuOpened;

    public Text soulsText;
    /// <summary>
    /// Displayed energy value that eases toward HeroStats energy each frame rather than jumping to
    /// it.
    /// </summary>
    float curSouls;
    /// <summary>
    /// Assigned in Awake, so other scripts can reach this manager only after it has awoken.
    /// </summary>
    public static GUIManager instance;
    public GameObject EndGUI;
    public bool ended = false;
    public GameObject LoseGUI;
    float dieTimer = 1f;
    /// <summary>
    /// Largest offset the joystick knob may move from startJoyPos on each axis, in pointer screen
    /// units; also the divisor that turns that offset into input between -1 and 1.
    /// </summary>
    float range = 30f;
    
    public float blackScreenTime = 5f;

    /// <summary>
    /// A press on the left sensor released before this many seconds counts as a tap and changes
    /// stance; a longer press starts a block.
    /// </summary>
    public float holdTime = 0.5f;
    
    bool showDie = false;
    public Image blackScreen;
    public Button hitButton;

    public GameObject leftSideSensor;
    public GameObject rightSideSensor;
    public GameObject leftSideUpSensor;

    public GameObject attackSensor;

    public RectTransform joyStick;

    PointerEventData evData;
    /// <summary>
    /// Pointer data from the last down or up event on the left sensor; UseJoystick reads its
    /// position every frame, so it must be set before joystick mode runs.
    /// </summary>
    PointerEventData joystickPointer;
    PointerEventData evData3;

    Vector2 startJoyPos;

    float inputX, inputY;

    bool useJoystick;

    public RectTransform healthBar;

    int startHealth;

    public Sprite changeStance1Sprite;
    public Sprite changeStance2Sprite;

    public Sprite doTrickSprite;
    public Sprite hitSprite;

    public Image changeStanceImage, trickImage;

    public GameObject HUD;

    public GameObject mainMenu;

    public GameObject dieGUI;

    public GameObject gameMenu;

    public bool fake = false;

    public GameObject floatingTextPrefab;

    public Button fakeButton;

    public GameObject floatingTextCanvas;

    /// <summary>
    /// Seconds the left sensor has been held; reset to 0 in TriggerUp.
    /// </summary>
    float holdTimer;
    bool hold;

    public bool useVerticalAxis;

    public Image energyBar;

    float demonTimer;
    public float demonTime;


    public GameObject[] skillUpScreen;

    public Transform screensPoint;

    public bool HeroInSaveZone;

    public GameObject talentButton;

    public UnlockSkill_Window[] skillUnlockWindows;

    public GameObject verticalJoySticks;

    public Text dieScreenLives;
    public GameObject dieScreenLivesInfinite;

	/// <summary>
	/// When set, Update rewrites the lives display every frame instead of only when a die screen
	/// opens.
	/// </summary>
	public bool updateDieScreenLives;
    public Text energyCounter;

    public Text coinCounter;
    public Text skatesCounter;

    public ShopController_Stats shopStats;

	public GameObject gameOver;

    public void OpenMenu()
    {
        menuOpened = true;
    }

    
    /// <summary>
    /// Converts the world position to screen space for the spawn point, parents the text under
    /// floatingTextCanvas, then hands the world position, speed, direction flag and gravity to its
    /// FloatingText component.
    /// </summary>
    public void SpawnFloatingText(string text, int size, Color color, Vector3 position, bool randomDir, float gravity, float speed)
    {
        Vector3 pos = Camera.main.WorldToScreenPoint(position);
        GameObject floatingText = Instantiate(floatingTextPrefab, pos, Quaternion.identity) as GameObject;
        floatingText.transform.parent = floatingTextCanvas.transform;
        floatingText.GetComponent<Text>().text = text;
        floatingText.GetComponent<Text>().fontSize = size;
        floatingText.GetComponent<Text>().color = color;
        floatingText.GetComponent<FloatingText>().pos = position;
        floatingText.GetComponent<FloatingText>().speed = speed;
        floatingText.GetComponent<FloatingText>().randomDirection = randomDir;
        floatingText.GetComponent<FloatingText>().gravity = gravity;
    }

    /// <summary>
    /// CheckLevel runs before instance is assigned; HeroOutZone hides the talent button so it
    /// starts off until the hero enters a save zone.
    /// </summary>
    void Awake()
    {
        CheckLevel();
        instance = this;
        HeroOutZone();
        blackScreen.gameObject.SetActive(false);
    }




    /// <summary>
    /// Adds PointerDown and PointerUp entries to the left sensor's EventTrigger. Both store the
    /// pointer for the joystick and mark the event used; releasing also stops the hero's block.
    /// Each call adds another pair of listeners.
    /// </summary>
    public void SetSensors()
    {
        if (leftSideSensor)
        {
            EventTrigger eventTrigger = leftSideSensor.GetComponent<EventTrigger>();
            EventTrigger.TriggerEvent pointerDown = new EventTrigger.TriggerEvent();
            pointerDown.AddListener((data) => { joystickPointer = (PointerEventData)data; data.Use(); });
            eventTrigger.delegates.Add(new EventTrigger.Entry() { callback = pointerDown, eventID = EventTriggerType.PointerDown });

            EventTrigger.TriggerEvent pointerUp = new EventTrigger.TriggerEvent();
            pointerUp.AddListener((data) => { joystickPointer = (PointerEventData)data; data.Use(); Hero.instance.StopBlock(); });
            eventTrigger.delegates.Add(new EventTrigger.Entry() { callback = pointerUp, eventID = EventTriggerType.PointerUp });
        }
    }

    /// <summary>
    /// Starts a press: setting hold makes Update count holdTimer until TriggerUp clears it.
    /// </summary>
    public void SensorLeftUp()
    {
        hold = true;
        Hero.instance.OnChangeStateInputHUD();
        Debug.Log("Down");
    }

    public void SensorRightDown()
    {
        Hit();
    }

    public void SensorRightUp()
    {
        JumpIn();
    }

    void StartBlock()
    {
        Hero.instance.StartBlock();
    }

    /// <summary>
    /// Tap versus hold: with holdTime 0.5, a release after 0.3 s takes the first branch and changes
    /// stance, while one after 0.7 s has already started a block in Update. Both branches end any
    /// block before the stance-up call.
    /// </summary>
    public void TriggerUp()
    {
        hold = false;
        Debug.Log("Up");
        if (holdTimer < holdTime)
        {
            StopBlock();
            Debug.Log("Test");
            ChangeState();
        }
        else
        {
            StopBlock();
            Debug.Log("Test2");
        }
        Hero.instance.ChangeStateUp();

        holdTimer = 0f;
    }

    /// <summary>
    /// Clamps the pointer to a box around startJoyPos, moves the knob there and derives input. With
    /// range 30 and startJoyPos.x 100, a pointer at x 150 clamps to 130, giving inputX 1 and inputH
    /// 1; at x 110 inputX is about 0.33, inside the 0.5 dead zone, so inputH becomes 0.
    /// </summary>
    void UseJoystick()
    {
        Vector2 pos = joystickPointer.position;

        if (!useVerticalAxis)
        {
            // Without the vertical axis the knob stays on the start row, so inputV always ends up
            // 0.
            pos.y = startJoyPos.y;
        }
        else
        {
            pos.y = Mathf.Clamp(pos.y, startJoyPos.y - range, startJoyPos.y + range);
        }

        pos.x = Mathf.Clamp(pos.x, startJoyPos.x - range, startJoyPos.x + range);

        joyStick.transform.position = pos;

        inputX = (pos.x - startJoyPos.x) / range;

        inputY = (pos.y - startJoyPos.y) / (range*3);

        if (Mathf.Abs(inputX) > 0.5f)
        {
            Hero.instance.inputH = inputX;
        }
        else
        {
            Hero.instance.inputH = 0;
        }

        // This value replaces the one computed above, so inputV uses the same range scale as
        // inputX.
        inputY = (pos.y - startJoyPos.y) / range;
        if (Mathf.Abs(inputY) > 0.5f)
        {
            Hero.instance.inputV = inputY;
        }
        else
        {
            Hero.instance.inputV = 0;
        }
    }



    public void HeroInZone()
    {
        HeroInSaveZone = true;

        // The talent button appears only when the shop reports available buttons; otherwise it
        // stays hidden.
        if(shopStats.CheckButtons())
            talentButton.SetActive(true);
    }

    public void ShowVerticalControl() { verticalJoySticks.SetActive(true); }
    public void HideVerticalControl() { verticalJoySticks.SetActive(false); }

    public void HeroOutZone()
    {
        HeroInSaveZone = false;
        if (talentButton)
            talentButton.SetActive(false);
    }

    public void Pause()
    {
        Debug.Log("Pause");
        gameMenu.SetActive(true);
        // A timeScale of 0 also stalls anything driven by scaled Time.deltaTime, including the
        // black-screen fades.
        Time.timeScale = 0;
    }

	public void GameOver(){
		gameOver.SetActive (true);
	}

    public void UnPause()
    {
        gameMenu.SetActive(false);
        Time.timeScale = 1;
    }

    public void ToMenu()
    {
        // Loads the scene at build index 0.
        Application.LoadLevel(0);
    }

    void JumpIn()
    {
        Debug.Log("Jump");
        Hero.instance.JumpIn();
    }

    /// <summary>
    /// DoSpecialTrick index 0; DemonK uses 1 and Beam uses 2.
    /// </summary>
    public void Demon()
    {
        Hero.instance.DoSpecialTrick(0);
        CloseMenu();
    }

    public void DemonK()
    {
        Hero.instance.DoSpecialTrick(1);
        CloseMenu();
    }

    public void CloseMenu()
    {
        menuOpened = false;
    }

    public void Beam()
    {
        Hero.instance.DoSpecialTrick(2);
        CloseMenu();
    }

    /// <summary>
    /// Clones the template window at its position under the same parent and with the same scale,
    /// and gives it the HUD before Init so Init can use it. The clone is activated only after Init;
    /// zeroing inputH stops the hero's sideways movement while the window is open.
    /// </summary>
    public void ShowUnlockScreen(int id)
    {
        GameObject window = Instantiate(skillUnlockWindows[id].gameObject, skillUnlockWindows[id].transform.position, Quaternion.identity) as GameObject;
        window.GetComponent<UnlockSkill_Window>().hudHolder = HUD;
        window.transform.parent = skillUnlockWindows[id].transform.parent;
        window.transform.localScale = skillUnlockWindows[id].transform.localScale;
        window.GetComponent<UnlockSkill_Window>().Init();
        window.SetActive(true);

        Hero.instance.inputH = 0;
    }

    /// <summary>
    /// Copies the skill-up template at index id into the same parent and scale; the template itself
    /// is left as it is.
    /// </summary>
    public void ShowUpLevelScreen(int id)
    {
        GameObject screen = Instantiate(skillUpScreen[id], skillUpScreen[id].transform.position, Quaternion.identity) as GameObject;
        screen.transform.parent = skillUpScreen[id].transform.parent;
        screen.SetActive(true);
        screen.transform.localScale = skillUpScreen[id].transform.localScale;
    }

    public void StopBlock()
    {
        if (Hero.instance.block)
        {
            Hero.instance.StopBlock();
        }
    }

    public void Lose()
    {
        ShowDieScreen();
        LoseGUI.SetActive(true);
    }

    /// <summary>
    /// Die opens the die screen through Lose, which shows the lives display and activates LoseGUI.
    /// </summary>
    public void Die()
    {
        ShowDieScreen();
        Lose();
    }

    /// <summary>
    /// The die-screen fade starts 0.1 s after this call and then steps once per frame through
    /// HideDieScreen.
    /// </summary>
    public void Restart()
    {
        Invoke("HideDieScreen", 0.1f);
        showDie = false;
    }

    public void ShowWin()
    {
        HUD.SetActive(false);
        EndGUI.SetActive(true);
    }

    /// <summary>
    /// Without a mainMenu reference nothing is changed. The scene named "Test" opens the main menu;
    /// any other scene shows the HUD.
    /// </summary>
    void CheckLevel()
    {
        if (!mainMenu)
            return;

        if (Application.loadedLevelName == "Test")
        {
            mainMenu.SetActive(true);
        }

        else
        {
            HUD.SetActive(true);
        }
    }

    /// <summary>
    /// Each direction method sets one axis to ±1 and the other to 0, so only one direction is
    /// active at a time.
    /// </summary>
    public void GoLeft()
    {
        Debug.Log("Go Left");
        Hero.instance.inputH = -1;
        Hero.instance.inputV = 0;
    }

    public void GoRight()
    {
        Debug.Log("Go Right");
        Hero.instance.inputH = 1;
        Hero.instance.inputV = 0;
    }

    public void GoUp()
    {
        Debug.Log("Go Up");
        Hero.instance.inputH = 0;
        Hero.instance.inputV = 1;
    }

    public void GoDown()
    {
        Debug.Log("Go Down");
        Hero.instance.inputH = 0;
        Hero.instance.inputV = -1;
    }

    public void ResetIn()
    {
        Debug.Log("ResetIn");
        Hero.instance.inputH = 0;
        Hero.instance.inputV = 0;
    }

    void HideDieScreen()
    {
        // Lowers alpha by one frame's deltaTime per call and calls itself again next frame; LoseGUI
        // is hidden once the alpha reaches 0.
        if (LoseGUI && LoseGUI.activeSelf)
        {
            Color color = blackScreen.color;

            color.a -= Time.deltaTime;

            blackScreen.color = color;

            if (color.a <= 0)
                LoseGUI.SetActive(false);
            else
                Invoke("HideDieScreen", 0);
        }
    }

    /// <summary>
    /// In hardcore mode the lives count is shown as a number; otherwise the separate infinite-lives
    /// object is shown and the numeric text is hidden.
    /// </summary>
    void ShowDieScreen()
    {
        if (Game.instance.progressData.stats.hardcore)
        {
            dieScreenLives.gameObject.SetActive(true);
            dieScreenLivesInfinite.gameObject.SetActive(false);
            dieScreenLives.text = "" + Game.instance.progressData.stats.lives;
        }
        else
        {
            dieScreenLives.gameObject.SetActive(false);
            dieScreenLivesInfinite.gameObject.SetActive(true);
            dieScreenLives.text = "∞";
        }
        
    }



    /// <summary>
    /// The fade runs from alpha 0 to 1 over about one second of scaled time, whatever alpha the
    /// image had before.
    /// </summary>
    public void ShowBlackScreen()
    {
        blackScreen.gameObject.SetActive(true);
        StartCoroutine(EShowBlackScreen());
    }

    public void HideBlackScreen()
    {
        StartCoroutine(EHideBlackScreen());
    }

    /// <summary>
    /// The fade runs from alpha 1 down to 0 over about one second, then deactivates the image;
    /// ShowBlackScreen reactivates it.
    /// </summary>
    IEnumerator EHideBlackScreen()
    {
        StopCoroutine(EShowBlackScreen());
        float t = 1;

        while (t > 0)
        {
            t = Mathf.MoveTowards(t, 0, Time.deltaTime);
            Color col = blackScreen.color;
            col.a = t;
            blackScreen.color = col;
            yield return new WaitForEndOfFrame();
        }
        blackScreen.gameObject.SetActive(false);
    }

    IEnumerator EShowBlackScreen()
    {
        StopCoroutine(EHideBlackScreen());
        float t = 0;

        while (t < 1)
        {
            t = Mathf.MoveTowards(t, 1, Time.deltaTime);
            Color col = blackScreen.color;
            col.a = t;
            blackScreen.color = col;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Both methods return early when no HUD is assigned and also toggle the zone helper icons when
    /// that helper exists.
    /// </summary>
    public void HideHud()
    {
        if (!HUD)
            return;
        HUD.SetActive(false);
        if (GUI_Zone_Helper.instance)
        {
            GUI_Zone_Helper.instance.Hide();
        }
    }

    public void ShowHud()
    {
        if (!HUD)
            return;
        HUD.SetActive(true);

        if (GUI_Zone_Helper.instance)
        {
            GUI_Zone_Helper.instance.Show();
        }
    }

    public void Hit()
    {
        Debug.Log("Hit");
        Hero.instance.OnHitInput();
    }

    public void HitUp()
    {
        Hero.instance.HitUp();
    }

    public void ChangeState()
    {
        Hero.instance.OnChangeStateInput();
    }

    

    public void ChangeStateUp()
    {
        Debug.Log("Change State Up");
        Hero.instance.ChangeStateUp();
    }

	/// <summary>
	/// The bar's height is inverted. Current 25 of max 100 gives a y scale of 0.75, and a full bar
	/// of energy gives 0.
	/// </summary>
	public void SetEnergyBar(float current, float max)
    {
		Vector3 scale = Vector3.one;
		scale.y = 1 - (current / max);
		energyBar.transform.localScale = scale;
	}

    void ResetInput()
    {

    }

    /// <summary>
    /// The lives refresh and the hold timer run before the Hero check, so they keep working when no
    /// hero exists.
    /// </summary>
    void Update()
    {
		if (updateDieScreenLives) {
			ShowDieScreen();
		}

        if (hold)
        {
            holdTimer += Time.deltaTime;
            // Once past holdTime, StartBlock is called on every frame the press continues, not
            // just once.
            if (holdTimer > holdTime)
            {
                StartBlock();
            }
        }

        if (!Hero.instance)
        {
            return;
        }

        Vector3 scale = Vector3.one;

        // Casting to float keeps the fraction: health 30 of 120 gives 0.25. The clamp keeps the
        // bar within 0..1 when health goes below 0 or above its maximum.
        scale.y = (float)Hero.instance.health / (float)Hero.instance.maxHealth;
        scale.y = Mathf.Clamp(scale.y, 0, 1);
        healthBar.localScale = scale;

        if (Hero.instance.onSkate)
        {
            changeStanceImage.sprite = changeStance1Sprite;
            trickImage.sprite = doTrickSprite;
        }
        else
        {
            changeStanceImage.sprite = changeStance2Sprite;
            trickImage.sprite = hitSprite;
        }

        if (useJoystick)
        {
            UseJoystick();
        }

        if(!fake)
            joyStick.gameObject.SetActive(true);

		if (energyCounter) {
			energyCounter.text = "" + HeroStats.instance.energy;
		}

        if (coinCounter)
        {
            coinCounter.text = "" + HeroStats.instance.totalCoins;
        }
        if (skatesCounter)
        {
            skatesCounter.text = "" + HeroStats.instance.skates;
        }

        Vector2 pos2;
        //position x
        pos2.x = Input.mousePosition.x;
        //position Y
        pos2.y = Screen.height - Input.mousePosition.y;

        // Each frame closes the fraction deltaTime of the gap to the real energy; CeilToInt rounds
        // up, so 49.2 shows as 50.
        curSouls = Mathf.Lerp(curSouls, HeroStats.instance.energy, Time.deltaTime);
        soulsText.text = "" + Mathf.CeilToInt(curSouls);

		if (Input.GetMouseButtonUp (0)) {
			CloseMenu();
		}

		SetEnergyBar (HeroStats.instance.energy, HeroStats.instance.maxEnergy);
    }
}
