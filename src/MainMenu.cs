/*
 * Drives the main menu screens. Play opens level selection if a game has been started, or the
 * new-game screen otherwise. Loading a level first shows an ad and waits until it is no longer
 * showing. It then plays the load sound if one is set and asks Game to load by id. The static
 * instance is set in Awake so other scripts can reach it.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour
{
    public AudioClip loadLevelSound;
    public static MainMenu instance;
    public GameObject menu;
    public GameObject levelSelection;
    public GameObject[] skaterObjects;
    public GameObject startNewGame;

    public MainMenu()
    {
    }

    void Awake()
    {
        instance = this;
    }

    public void HideMenus()
    {
        menu.SetActive(false);
        levelSelection.SetActive(false);
    }

    public void HideSkater()
    {
        for (int i = 0; i < skaterObjects.Length; i++)
        {
            skaterObjects[i].SetActive(false);
        }
    }

    public void LoadLevel(int id)
    {
        StartCoroutine(Load(id));
    }

    public IEnumerator Load(int id)
    {
        AdsController.ShowAd();
        while (AdsController.IsAdShowing())
        {
            yield return new WaitForEndOfFrame();
        }

        if (loadLevelSound)
        {
            GetComponent<AudioSource>().clip = loadLevelSound;
            GetComponent<AudioSource>().Play();
        }

        // Yields one more frame after starting the sound, then loads the level by id.
        yield return null;
        Game.instance.LoadLevel(id);    
    }

    public void PlayClick()
    {
        Debug.Log("Play");
        if (Game.instance.progressData.stats.gameStarted)
        {
            levelSelection.SetActive(true);
            menu.SetActive(false);
        }
        else
        {
            NewGameScreen();
        }
    }

    public void NewGameScreen()
    {
        menu.SetActive(false);
        startNewGame.SetActive(true);
    }

    public void NewGame(bool hard)
    {
        Game.instance.progressData.NewGame(hard);
        levelSelection.SetActive(true);
        // Once progress is reset, every LevelButton in the scene checks its state again against
        // the new data.
        LevelButton[] buttons = FindObjectsOfType<LevelButton>();
        foreach (LevelButton button in buttons)
        {
            button.CheckButton();
        }
    }
}
