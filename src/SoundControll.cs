/*
 * Plays player and enemy sound effects through a scene-wide singleton and skips them when the
 * saved "sound" flag is nonzero.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class SoundControll : MonoBehaviour {
    private static SoundControll instance;
    private int sound;
    Vector3 PosSound;


	public List<AudioClip> soundPlayer;
    public List<AudioClip> soundEnemy;

    public static SoundControll Instance
    {
        get
        {
            // Created on demand when no scene object exists; RequireComponent then adds its
            // AudioSource.
            if (instance == null)
            {
                GameObject go = new GameObject("Sound Game");
                instance = go.AddComponent<SoundControll>();
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
        // Read only once here, so a mute toggled elsewhere applies only after the next scene load.
        sound = PlayerPrefs.GetInt("sound");
        // Clips play at this cached camera position, not at wherever the camera later moves.
        PosSound = Camera.main.transform.position;
    }
	// Use this for initialization
	void Start () {
        if (sound != 0)
        {
            this.GetComponent<AudioSource>().Stop();
        }
    }

    public void PlayNinja(int i)
    {
        if (sound == 0)
        {
            AudioSource.PlayClipAtPoint(soundPlayer[i], PosSound);
        }
    }
    public void PlayEnemy(int i)
    {
        if (sound == 0)
        {
            AudioSource.PlayClipAtPoint(soundEnemy[i],PosSound);
        }
    }

    public void Log()
    {
        Debug.Log("Money");

    }
}
