/*
 * Sets a level-select button from Game progress. Levels below GetLastLevel show as passed and
 * disabled unless unlockAllLevels is set. The level equal to it can be unlocked, and later ones
 * stay locked. Update enables the button once both lock objects and the passed marker are hidden.
 * When an unlockable button's open-lock object becomes inactive, Update calls Open once, guarded
 * by saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    public int id;
    public GameObject lockGO;
    public GameObject lockGOopen;
    public Button button;
    public bool canBeUnlocked;
    private bool saved;
    public GameObject passed;

    // Use this for initialization
    private void Start()
    {
        CheckButton();
    }

    public void CheckButton()
    {
        button = GetComponent<Button>();

        // Requires a child named completed_locker; otherwise reading gameObject fails.
        passed = transform.FindChild("completed_locker").gameObject;

        if (UnLocked())
        {
            Unlock();
        }
        else
        {
            Lock();
        }
    }

    public bool UnLocked()
    {
        // Strictly greater, so the last reached level itself counts as locked here.
        if (Game.instance.GetLastLevel() > id) return true;
        return false;
    }

    private void Lock()
    {
        // If this level was already opened, Unlock hides the open-lock object, so on the first
        // frame Update also calls Open.
        if (Game.instance.GetLastLevel() == id)
        {
			canBeUnlocked = true;
            if (Game.instance.GetLastOpenedLevel() == id) {
				Unlock();
				return;
			}
        }
        else
        {
			canBeUnlocked = false;
        }
		
		if (!canBeUnlocked)
		{
			lockGO.SetActive(true);
			lockGOopen.SetActive(false);
		}
		else
		{
			lockGOopen.SetActive(true);
			lockGO.SetActive(false);
		}
		
        passed.SetActive(false);
        button.enabled = false;
    }

    public void Unlock()
    {
        lockGO.SetActive(false);
        lockGOopen.SetActive(false);

        // Passed levels stay unclickable unless unlockAllLevels is set.
        if (Game.instance.GetLastLevel() > id && !Game.instance.unlockAllLevels)
        {
            Passed();
            button.enabled = false;
        }
        else
        {
            passed.SetActive(false);
            button.enabled = true;
        }
    }

    public void Passed()
    {
        if (passed)
        {
            passed.SetActive(true);
        }
    }

    public void Open()
    {
        Unlock();

        Game.instance.OpenLevel(id);
    }

    // Update is called once per frame
    private void Update()
    {
        if (!lockGO.activeSelf && !lockGOopen.activeSelf && !button.enabled && !passed.activeSelf)
        {
            button.enabled = true;
        }

        if (canBeUnlocked && !lockGOopen.activeSelf && !saved)
        {
            saved = true;
            Open();
        }
    }
}
