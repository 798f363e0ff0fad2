/*
 * Extension helpers over collections, AudioSource lists and UI images, plus bool storage in
 * PlayerPrefs as 1 or 0. Each AudioSource lookup returns the first matching source, or null for an
 * empty list or no match, and SoundController finds its sounds by clip name through
 * GetElementAtName.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class MyUtils {
  public static T RandomElement<T> (this ICollection<T> list) {
    if (list.Count < 1) return default(T);

    // The int overload of Random.Range excludes its upper bound, so the index runs from 0 to Count
    // - 1.
    return list.ElementAt (Random.Range (0, list.Count));
  }

  public static AudioSource GetElementAtName (this ICollection<AudioSource> list, string name) {
    if (list.Count < 1) return null;
    return list.FirstOrDefault (s => s.clip.name == name);
  }

  public static AudioSource GetEmptySrc (this ICollection<AudioSource> list) {
    if (list.Count < 1) return null;
    return list.FirstOrDefault (s => s.clip == null);
  }

  public static AudioSource GetNotPlaying (this ICollection<AudioSource> list) {
    if (list.Count < 1) return null;
    return list.FirstOrDefault (s => !s.isPlaying);
  }

  public static void ToGray (this Image img, float time) {
    // Lerp with the current colour as target: time 0 gives pure gray, 1 keeps the colour, and 0.25
    // lands three quarters of the way to gray.
    img.color = Color.Lerp (Color.gray, img.color, time);
  }

  public static void ToWhite (this Image img, float time) {
    img.color = Color.Lerp (Color.white, img.color, time);
  }

  public static void ToColor (this Image img, Color color, float time) {
    img.color = Color.Lerp (color, img.color, time);
  }

  public static void SaveBool(string name, bool value)
  {
    int val = value ? 1 : 0;
    PlayerPrefs.SetInt(name, val);
  }

  public static bool LoadBool(string name)
  {
    // A missing key is written as false so later loads find it stored.
    if (!PlayerPrefs.HasKey(name)) {
      SaveBool(name, false);
      return false;
    }
    int val = PlayerPrefs.GetInt(name);
    // Any stored value other than 1 reads as false.
    return val == 1 ? true : false;
  }
}
