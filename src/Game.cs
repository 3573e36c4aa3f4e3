/*
 * Keeps the per-scene game session: it loads the save container from persistent storage, finds or
 * creates the progress entry for the current scene, restores the hero to the saved checkpoint, and
 * writes progress back on checkpoints, coin pickups, wins and deaths. A static instance is set in
 * Awake, and other scripts reach the session through it. Scene changes run through a coroutine
 * that keeps this object alive across an intermediate loading scene, reloads the save in the new
 * scene and then destroys itself. Most progress methods index the list with GetProgressID, so they
 * expect Load to have added an entry for the loaded scene first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game:MonoBehaviour
{
	public List<Enemy> enemies_list;
	public GameObject loadingScreen;
	public ProgressContainer progressData;
	public static Game instance;
	private Vector3 lastSavedPos;
	public bool restartOnDie;
	public Checkpoint[] checkpoints;
	public bool unlockAllLevels;
	public GameObject[] stages;
	public bool loading;
	public bool fullHeroUpdates;
	public bool dead;
	[HideInInspector]
	public
	bool win;
	private bool pause;
	
	public bool ads;
	[HideInInspector]
	public float nextTimeToPlaySpotSound = -100.0f;
	public bool CanPlayNextSpotSound{
		get{
			return Time.time > nextTimeToPlaySpotSound;
		}
	}
	
	
	public static bool IsAdsEnabled()
	{
		return instance.ads;
	}
	private void Awake()
	{
		// In scene index 22 all of this setup is skipped, so no instance, checkpoints, save data
		// or coin setup come from this object there.
		if (Application.loadedLevel != 22) {
			Application.targetFrameRate = 100;
			if (loadingScreen) {
				loadingScreen.SetActive (false);
			}
			// The instance must be set before InitCoins, which reaches the picked-coin check
			// through it.
			instance = this;
			GetCheckPoints ();
			Load ();
			InitCoins ();

			DisableSystemUI.DisableNavUI();
		
			}	
	}

	private bool canPause = true;

	public void UpPause()
	{
		Debug.Log ("UnPause");
		pause = false;
		GUIManager.instance.UnPause ();
		Time.timeScale = 1;
	}

	void InitCoins()
	{
		// Each coin gets its array position as its ID, and coins whose ID is in the saved picked
		// list are removed; for example, a saved ID of 2 removes the third coin found.
		UpMonet[] monets = FindObjectsOfType<UpMonet> ();
		for (int i = 0; i < monets.Length; i++) {
			monets[i].instanceID = i;
			if(instance.CheckMonet (i)){
				Destroy(monets[i].gameObject);
			}
		}
	}
	private void Start()
	{
		Time.timeScale = 1;
		if (Application.loadedLevel != 22) {
			if(Hero.instance)
			{
				// Only the object that claimed instance in Awake moves the hero, so a second Game
				// in the scene leaves the placement alone.
				if(instance == this)
				{
					PlaceHero ();
				}
			}
			if(HeroStats.instance)
			{
				HeroStats.instance.Loaddata();
			}
		}

	}

	public void OpenNoAdsStore()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.leavemealone");
	}
	private void PlaceHero()
	{
		Debug.Log (GetProgressID());
		// With no entry for the scene, or an entry marked notSaved, the hero keeps its position at
		// the start of the scene.
		if (GetProgressID () != -1) {
			if(!progressData.progress[GetProgressID()].notSaved )
			{
				if (checkpoints [progressData.progress [GetProgressID ()].lastCheckPoint]) {
					// The camera is given the hero's position before the teleport, then the hero
					// is moved to the stored checkpoint.
					Camera.main.GetComponent<CameraController>().lookAtPlayer = true;
					Camera.main.GetComponent<CameraController>().lookPoint = Hero.instance.transform.position;
					
					Hero.instance.transform.position = 
						
						checkpoints [progressData.progress [GetProgressID ()].lastCheckPoint].transform.position;
					// Only the stage whose index equals the checkpoint's stage is turned on; for a
					// checkpoint with stage 1, stages[1] is activated and all others are
					// deactivated.
					for (int i = 0; i < stages.Length; i++) {
						if (i == checkpoints [progressData.progress [GetProgressID ()].lastCheckPoint].stage) {
							if (stages [i]) {
								stages [i].SetActive (true);
							}
							Debug.Log ("Active stage : " + i);
						
						} else {
							if (stages [i]) {
								stages [i].SetActive (false);
							}
						}
					}
				}
			}
		} else {
		}
	}
	/// <summary>
	/// Records the coin ID both in the current scene's entry and in pickedMonets, and hands count
	/// and id to HeroStats; nothing is written to disk here.
	/// </summary>
	public void UpMonet(int count, int id, int monet)
	{
		progressData.progress [GetProgressID()].pickedUpMonets.Add (monet);
		HeroStats.instance.AddCoins (count, id);
		pickedMonets.Add (monet);
	}

	private List<int> pickedMonets = new List<int>();
	/// <summary>
	/// Returns true only when the ID is in the saved picked list of the current scene's entry, and
	/// false when the scene has no entry or the list is empty.
	/// </summary>
	public bool CheckMonet(int monet)
	{
		if (GetProgressID () == -1) {
			return false;				
		}
		if (progressData == null) {
			Load();		
		}
	if (progressData.progress.Count < GetProgressID ()) {
				return false;
			}
		if (progressData.progress [GetProgressID ()] != null) {
			if(progressData.progress[GetProgressID()].pickedUpMonets.Count == 0)
			{
				return false;
			}
			foreach(int i in progressData.progress[GetProgressID()].pickedUpMonets)
			{
				if(i == monet)
				{
					return true;
				}
			}
		}
		return false;
	}

	private void GetCheckPoints()
	{
		 // FindObjectsOfTypeAll also returns inactive objects, so checkpoints inside disabled
		 // stages are included. A checkpoint's position in this array is the number SetPoint
		 // stores and PlaceHero reads back.
		 checkpoints = Resources.FindObjectsOfTypeAll<Checkpoint>();
	}

	/// <summary>
	/// Finds the checkpoint by matching GameObjects, stores its index, clears notSaved so the next
	/// load of the scene resumes there, and saves. If the point is not in the array, the old index
	/// stays but notSaved is still cleared.
	/// </summary>
	public void SetPoint(Checkpoint point)
	{
		for (int i = 0; i < checkpoints.Length; i++) {
			if(checkpoints[i].gameObject == point.gameObject && progressData.progress.Count > 0)
			{
				progressData.progress[GetProgressID()].lastCheckPoint = i;
			}
		}
		if (progressData.progress.Count > 0) {
			progressData.progress [GetProgressID ()].notSaved = false;
		}
		Save ();
	}

	/// <summary>
	/// Linear search on the scene build index; the first matching entry wins, and -1 means the
	/// scene has no entry yet.
	/// </summary>
	public int GetProgressID()
	{
		for (int i = 0; i < progressData.progress.Count; i++) {
			if(progressData.progress[i].level == Application.loadedLevel)
			{
				return i;
			}
		}
		return -1;
	}

	private int GetProgressID(int id)
	{
		for (int i = 0; i < progressData.progress.Count; i++) {
			if(progressData.progress[i].level == id)
			{
				return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// Only ever turns ads off. Once the purchase is detected, ads stay off for this object.
	/// </summary>
	private void SetAds()
	{
		if (Soomla.Store.Example.NORRATEC_StoreController.IsNoAdsBuyed ()) {
			ads = false;
		}
	}
	
	

	/// <summary>
	/// Checks the purchase state every frame. Escape toggles pause except in scene 0 and while
	/// CantPause is in effect.
	/// </summary>
	private void Update()
	{
		SetAds ();
		if(canPause)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				if(Application.loadedLevel != 0)
				{
					if(!pause)
					{
						Pause();
					}else{
						UpPause();
					}
				}
		
			}
		}

		if (Input.GetKeyDown (KeyCode.L)) {
			Load();
		}
	}
public void Win()
{
	// A win after death is ignored. Making the hero a god and setting win keeps later Lose or Die
	// calls from acting.
	if (dead) {
		return;		
	}
	GUIManager.instance.ShowWin ();
	SetLastLevel ();
	Hero.instance.god = true;
	win = true;
	LevelCompleteData ();

}

	/// <summary>
	/// HeroStats first writes into the current entry. Then its coins, skates and stat levels are
	/// copied into the global stats, which Load and the restart methods use to seed new entries.
	/// </summary>
	public void LevelCompleteData()
	{
		Debug.Log ("Level Complete Data Save");
		HeroStats.instance.SetProgressData ();
		progressData.stats.coins = progressData.progress [GetProgressID ()].coins;
		progressData.stats.skates = progressData.progress [GetProgressID ()].skates;
		progressData.stats.statLevelsStats = progressData.progress [GetProgressID ()].statLevels;
		Save ();
	}
	public void CantPause()
	{
		canPause = false;
	}
	public void CanPause()
	{
		canPause = true;
	}

	public void Pause()
	{
		Debug.Log ("Pause");
		pause = true;
		// Clearing the hero's input stops it from carrying on moving while paused.
		Hero.instance.inputH = 0;
		Hero.instance.inputV = 0;
		if (GUIManager.instance) {
			GUIManager.instance.Pause ();
	
		}
	}
	public void Lose()
	{
		// The win check stops a death from being counted after the level is complete.
		if (dead || win) {
			return;
		}
		dead = true;
		Hero.instance.died = true;
		// The save is reloaded before the death count is raised, so the increment applies to the
		// stored values.
		Load ();
		progressData.stats.dies++;

			// Every fourth death shows an ad: a count going from 3 to 4 is reset to 0 and the ad
			// plays.
			if(progressData.stats.dies >=4)
			{
				progressData.stats.dies = 0;
				AdsController.ShowAd();
			}
		
		Save ();
		// In hardcore mode DoHardStuff may wipe the save and show game over, and then the lose
		// screen is skipped.
		if (DoHardStuff()) {
			GUIManager.instance.Lose ();			
		}
		if (progressData.stats.hardcore && progressData.stats.lives <= 0) {
			return;	
		}


	}
	/// <summary>
	/// Replaces the current entry with a fresh one seeded from the global stats and marks it
	/// notSaved, so the next load starts at the level beginning; no scene is loaded here.
	/// </summary>
	public void LoadRestart()
	{
		ProgressContainer.progressData data = new ProgressContainer.progressData ();

		data.level = Application.loadedLevel;


		data.coins = progressData.stats.coins;
		data.skates = progressData.stats.skates;
		data.skillLevels = progressData.stats.skillLevels;
		data.statLevels = progressData.stats.statLevelsStats;
		data.notSaved = true;

		data.level = Application.loadedLevel;
		Debug.Log("New Data : Coins - " + data.coins + "  Skates - " + data.skates);
			
		progressData.progress [GetProgressID()] = data;
		Save ();
		Debug.Log ("Restart");
	}
	/// <summary>
	/// The fresh entry is not marked notSaved here, but LoadLevel marks it before the scene
	/// reloads.
	/// </summary>
	public void Restart()
	{
		ProgressContainer.progressData data = new ProgressContainer.progressData ();

		data.level = Application.loadedLevel;


			data.coins = progressData.stats.coins;
		data.skates = progressData.stats.skates;
		data.skillLevels = progressData.stats.skillLevels;
		data.statLevels = progressData.stats.statLevelsStats;

		data.level = Application.loadedLevel;
		Debug.Log ("New Data : Coins - " + data.coins + "  Skates - " + data.skates);

		progressData.progress [GetProgressID()] = data;
		HeroStats.instance.Loaddata ();
		Save ();
		Debug.Log ("Restart");
		LoadLevel (Application.loadedLevel);
	}
	public void LastPoint()
	{
		// Reloads the scene without touching notSaved, so PlaceHero puts the hero back at the
		// stored checkpoint.
		if (!loading) {
			LoadLevelLastPoint (Application.loadedLevel);	
		}
	}

	
	public void LoadLevel(int id){
		if (loadingScreen) {
			loadingScreen.SetActive (true);
		}
		if(GUIManager.instance.mainMenu)
		{
			GUIManager.instance.mainMenu.SetActive (false);
		}
		Debug.Log ("Loading : " + id);
		// Marking the entry notSaved makes a fresh load start at the level beginning instead of
		// the checkpoint; it is saved, as the loaded scene reads the save.
		if (GetProgressID (id) != -1) {
			Debug.Log ("Erased at " + GetProgressID (id));
			progressData.progress [GetProgressID (id)].notSaved = true;
			Save ();
		}
		StartCoroutine (InnerLoad (id));
	}

	/// <summary>
	/// Unlike the int overload, this marks no entry notSaved.
	/// </summary>
	public void LoadLevel(string id){
		if (loadingScreen) {
			loadingScreen.SetActive (true);
		}
		if(GUIManager.instance.mainMenu)
		{
			GUIManager.instance.mainMenu.SetActive (false);
		}
		Debug.Log ("Loading : " + id);	
		StartCoroutine (InnerLoad (id));
	}

	public void LoadLevelLastPoint(int id){
		if (loadingScreen) {
			loadingScreen.SetActive (true);
		}
		if(GUIManager.instance.mainMenu)
		{
			GUIManager.instance.mainMenu.SetActive (false);
		}
		StartCoroutine (InnerLoad (id));
	}

	private IEnumerator InnerLoad(int id)
	{
		// Keeping this object alive lets the coroutine survive the switch to the loading scene.
		DontDestroyOnLoad (gameObject);
		
		Application.LoadLevel ("loading_screen");
		
		// Waiting one frame lets the loading scene show before the async load starts.
		yield return null;
		AsyncOperation async = Application.LoadLevelAsync (id);
		while (!async.isDone) {
			Debug.Log (async.progress);
			yield return new WaitForFixedUpdate();			
		}
		// Reloads the save after the new scene is in place, then this object removes itself and
		// leaves the new scene's Game in charge.
		Load ();
		Destroy (gameObject);
	}

	private IEnumerator InnerLoad(string id)
	{
		// Only this overload raises loading, which LastPoint checks.
		loading = true;
		DontDestroyOnLoad (gameObject);
		
		Application.LoadLevel ("loading_screen");
		
		yield return null;
		AsyncOperation async = Application.LoadLevelAsync (id);
		while (!async.isDone) {
			Debug.Log (async.progress);
			yield return new WaitForFixedUpdate();			
		}
		Load ();
		loading = false;
		Destroy (gameObject);
	}
	//Die
	public void Die()
	{
		if (dead || win) {
			return;
		}
		dead = true;		
		Load ();
		progressData.stats.dies++;
		
		if(progressData.stats.dies >=4)
		{
			progressData.stats.dies = 0;
			AdsController.ShowAd();
		}
		
		Save ();
		if (DoHardStuff()) {
			GUIManager.instance.Die();			
		}
		Hero.instance.died = true;
		if (progressData.stats.hardcore && progressData.stats.lives <= 0) {
			return;	
		}
	}

	/// <summary>
	/// Returns true outside hardcore mode. In hardcore mode it spends one life from the reloaded
	/// save and writes it back.
	/// </summary>
	public bool DoHardStuff()
	{
		if (!progressData.stats.hardcore) {
			return true;		
		}
		Load ();
		progressData.stats.lives--;
		Save ();			
		
		// When lives reach zero the whole save is replaced by a new container that keeps only
		// watchedBRATAVIA set and gameStarted false. Game over is then shown, and false tells the
		// caller to skip its own screen; for example, going from 1 life to 0 wipes the save.
		if (progressData.stats.lives <= 0 && progressData.stats.hardcore) {
			progressData = new ProgressContainer();
			progressData.settings.watchedBRATAVIA = true;
			progressData.stats.gameStarted = false;
			Save ();		
			GUIManager.instance.GameOver ();
			Debug.Log ("Lose");
			return false;
		}
		return true;
	}

	/// <summary>
	/// Resets the current entry's coins, skates and skill levels in memory only; nothing is saved.
	/// </summary>
	public void ClearProgress()
	{

		progressData.progress [GetProgressID()].coins = 0;
		progressData.progress [GetProgressID()].skates = 0;
		progressData.progress [GetProgressID()].skillLevels = new int[0]{};

	
	}
	
	public void Save()
	{

		// HeroStats pushes its values first, so the file holds the latest hero state.
		if (HeroStats.instance) {
			HeroStats.instance.SetProgressData ();		
		}
		string dataPath = Application.persistentDataPath; 
		progressData.Save (dataPath);
	}
	
	public void Load()
	{
		string dataPath = Application.persistentDataPath; 
		
		Debug.Log ("Start Loading");
		ProgressContainer container = ProgressContainer.Load (dataPath);
		// If nothing could be loaded, the data already in memory is kept.
		if (container != null) {
			progressData = container;			
			if(progressData != null)
			{
				Debug.Log ("Progress Loaded");
				// A scene with no entry gets one seeded from the global stats, and it is saved at
				// once.
				if(GetProgressID() == -1)
				{
					ProgressContainer.progressData data = new ProgressContainer.progressData();
					data.level = Application.loadedLevel;
					data.coins = progressData.stats.coins;
					data.skates = progressData.stats.skates;
					data.skillLevels = progressData.stats.skillLevels;
					data.statLevels = progressData.stats.statLevelsStats;
					progressData.progress.Add(data);
					
					
					Debug.Log("Added new progress node");
					Save();
				}
				if(HeroStats.instance)
				{
					HeroStats.instance.Loaddata();
				}
				// After this, pickedMonets refers to the same list object as the entry's picked
				// list.
				pickedMonets = progressData.progress [GetProgressID ()].pickedUpMonets;
				// These switches change only the data in memory; the next Save writes them out.
				// fullHeroUpdates expects at least three skill and three stat slots.
				if (unlockAllLevels) {
					progressData.stats.lastLevel = 99;
					progressData.stats.lastOpenedLevel = 99;
				}
				if(fullHeroUpdates)
				{
					progressData.progress[GetProgressID ()].skillLevels[0] = 3;
					progressData.progress[GetProgressID ()].skillLevels[1] = 3;
					progressData.progress[GetProgressID ()].skillLevels[2] = 3;
					progressData.progress[GetProgressID ()].statLevels[0] = 5;
					progressData.progress[GetProgressID ()].statLevels[1] = 5;
					progressData.progress[GetProgressID ()].statLevels[2] = 5;
				}
				if(progressData.stats != null)
				{
				}
			}

		} else {
				return;
		}
	}

	public void OpenLevel(int id)
	{
		progressData.stats.lastOpenedLevel = id;
		Save ();
	}

	public int GetLastOpenedLevel()
	{
		return progressData.stats.lastOpenedLevel;
	}

	public void SetLastLevel()
	{
		// Only ever raises lastLevel: with lastLevel 5, finishing scene 3 keeps 5.
		if (Application.loadedLevel > progressData.stats.lastLevel) {
			progressData.stats.lastLevel = Application.loadedLevel;
		}
		Save ();
	}

	public void NextLevel()
	{
		StartCoroutine (ENextLevel ());
	}

	private IEnumerator ENextLevel()
	{
		AdsController.ShowAd ();
		// The next scene is loaded only after the ad has finished, and LoadLevel marks it to start
		// fresh.
		while (AdsController.IsAdShowing ()) {
			yield return new WaitForEndOfFrame();		
		}
		LoadLevel (Application.loadedLevel + 1);
	}
	public int GetLastLevel()
	{
		return progressData.stats.lastLevel;
	}
	public void Exit()
	{
		Application.Quit ();
	}

	public void OpenCriterionSite()
	{
		Application.OpenURL ("http://games.example/other-games/");
	}
}
