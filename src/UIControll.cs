/*
 * Scene UI controller that swaps the pause, game-over and control-button panels, sets
 * Time.timeScale to freeze or resume play, reloads scenes, and offers a rewarded video before
 * respawning the ninja.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UIControll : MonoBehaviour {

    private static UIControll instance;
    public GameObject gameOver;
    public GameObject pause;
    public GameObject controllBtn;

    public static UIControll Instance
    {
        // Null until this component's Awake runs; there is no lazy creation.
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

	void Start () {
	
	}

    void Update()
    {

    }

    public void RePlayCurrentScene()
    {
        // timeScale persists across scene loads, so it is restored before reloading after a pause.
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevelName);
    }
    
    public void RePlayGame()
    {
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevelName);
    }

    public void BackToStart()
    {
        Time.timeScale = 1;
        Application.LoadLevel("Start");
    }

    public void ShowAds25s()
    {
        // Without a ready ad, the ninja respawns immediately.
        if (Advertisement.isSupported && Advertisement.IsReady())
        {
            ShowOptions option = new ShowOptions();
            option.resultCallback = HandleShowResult;
            Advertisement.Show("rewardedVideo", option);
        }
        else
        {
            Ninja.Instance.ReSpawn();
            DisActivePause();
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Empty case labels stack, so every result, even a skip or failure, respawns the
            // ninja.
            case ShowResult.Finished:
                
            case ShowResult.Skipped:
               
            case ShowResult.Failed:
                Ninja.Instance.ReSpawn();
                DisActivePause();
                break;
        }
    }

    public void ShowGameOver()
    {
        pause.SetActive(false);
        controllBtn.SetActive(false);
        gameOver.SetActive(true);
    }
    public void ShowPause()
    {
        pause.SetActive(true);
        controllBtn.SetActive(false);
        gameOver.SetActive(false);
        // Zero timeScale freezes physics and the deltaTime-based enemy timers.
        Time.timeScale = 0;
    }

    public void DisActivePause()
    {
        pause.SetActive(false);
        controllBtn.SetActive(true);
        gameOver.SetActive(false);
        Time.timeScale = 1;
    }
}
