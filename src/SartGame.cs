/*
 * Start-menu controller that restores the saved mute state, starts Unity Ads when supported and
 * the SDK once per app run, toggles sound, opens the store rating page, and launches the game
 * scene with fresh health values. The PlayerPrefs key "sound" is shared with SoundControll, where
 * 0 means sound on and any other value means muted.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using SDK.Common;
using SDK.Api;

[RequireComponent(typeof(AudioSource))]
public class SartGame : MonoBehaviour {

    public Button btnSound;
    public Sprite SoundOn;
    public Sprite SoundOff;
    public string url;

    private static SDKControl sdkControl = null;
    /// <summary>
    /// Static, so it survives reloads of the menu scene and limits SDK startup to the first visit.
    /// </summary>
    private static int countPlay = 0;

    void Start()
    {
        if (PlayerPrefs.GetInt("sound") != 0)
        {

            btnSound.image.sprite = SoundOff;
            this.GetComponent<AudioSource>().Pause();
        }

        if (countPlay == 0)
        {
            sdkControl = new SDKControl();
            if (Advertisement.isSupported)
            {
                Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
            }
            sdkControl.startSDK("YOUR_APP_ID");
            countPlay++;
        }
    } 

    public void SwitchSound()
    {
        if(PlayerPrefs.GetInt("sound") == 0)
{
            btnSound.image.sprite = SoundOff;
            this.GetComponent<AudioSource>().Pause();
            PlayerPrefs.SetInt("sound", 123);
        }
        else
        {
            btnSound.image.sprite = SoundOn;
            this.GetComponent<AudioSource>().Play();
            PlayerPrefs.SetInt("sound", 0);
        }
    }
    public void VaoGame()
    {
        Application.LoadLevel("Game3");
        // Resets the lives and HP stored in PlayerPrefs before gameplay starts.
        PlayerPrefs.SetInt("health", 5);
        PlayerPrefs.SetFloat("hp", 500);
        SoundControll.Instance.Log();
    }
    public void Rate5Star()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id="+url);
    }
}
