/*
 * Persistent singleton that builds one AudioSource per assigned clip and plays, loops or stops
 * sounds by clip name. Start keeps the first instance and adds its sources; later copies destroy
 * themselves. Instance is set only in Start, so callers in other objects' Awake would find it
 * null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;

public class SoundController : MonoBehaviour
{
    public static SoundController Instance;
    public List<AudioSource> src;
    public List<AudioClip> clip;

    // Use this for initialization
    void Start () {
      if (Instance == null)
      {
          Instance = this;
          DontDestroyOnLoad(gameObject);
          // Only the surviving instance adds sources, and null clips are skipped.
          init();
      }
      else
      {
          Destroy(gameObject);
      }
    }


    void init()
    {
        foreach (AudioClip cli in clip.Where(cli => cli != null))
        {
            AudioSource NewClipSrc = gameObject.AddComponent<AudioSource>();
            NewClipSrc.clip = cli;
            src.Add(NewClipSrc);
        }
    }

    public void StopAllSrc ()
    {
        foreach (AudioSource s in src.Where (s => s.isPlaying)) {
            s.Stop ();
        }
    }

    public void Play (string name, bool isloop = false)
    {
        // Finds the source by clip name; an unknown name is silently ignored.
        AudioSource src = this.src.GetElementAtName (name);
        if (src == null)
            return;
        // The loop flag is reset on every call, so a plain Play turns off looping set earlier.
        src.loop = isloop;
        src.Play ();
    }

    public void PlayNotPlaying (string name, bool isloop = false)
    {
        AudioSource src = this.src.GetElementAtName (name);
        if (src == null)
            return;
        src.loop = isloop;
        // A sound already playing keeps going rather than restarting, though its loop flag still
        // updates.
        if (!src.isPlaying)
            src.Play ();
    }

    public void Stop (string name)
    {
        AudioSource src = this.src.GetElementAtName (name);
        if (src == null)
            return;

        src.Stop ();
    }


}
