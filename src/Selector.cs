/*
 * A lockable level-select button. Its lock state is stored in PlayerPrefs under its GameObject
 * name; pressing tints its images gray, and releasing restores them, plays a click and either
 * opens the ad popup for a locked entry or stores the chosen stage index and loads scene 2. After
 * a finished ad, ShowUnityAd writes 1 under the same name and calls Unlocker again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class Selector : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool isLock;
    public int numberBag;
    public GameObject lockobject;
    Image img;
    public List<Image> imageTintList;
    void Start()
    {
        img = GetComponent<Image>();
        Unlocker();
    }

    public void Unlocker()
    {

        if (PlayerPrefs.HasKey(gameObject.name))
        {

            int value = PlayerPrefs.GetInt(gameObject.name);
            // A stored 0 means locked and any other value unlocked; ShowUnityAd writes 1 to
            // unlock.
            isLock = value == 0 ? true : false;
        }
        else
        {
            // On first run the inspector default is stored, so a locked button writes 0.
            PlayerPrefs.SetInt(gameObject.name, isLock ? 0 : 1);
        }

        lockobject.SetActive(isLock);
    }

    void Update()
    {

    }

    public void Loadgame(int chooseBag)
    {
        // The index must be set before the scene loads, because SetBG in the next scene reads it
        // in Start.
        GlobalStats.GlobalObserver.stageIndex = chooseBag;
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
				AdmobController.Instance.SceneLoading();
    }

    public void OnPointerDown (PointerEventData eventData) {
      foreach (Image image in imageTintList) {
        image.DOColor(Color.gray, 0.15f);
      }
    }

    public void OnPointerUp (PointerEventData eventData) {
      foreach (Image image in imageTintList) {
        image.DOColor(Color.white, 0.15f);
      }
      SoundController.Instance.Play("click");
      if(isLock) {
        // The object name travels on as both the PlayerPrefs key and the GameObject.Find target
        // used after the ad.
        popup.inst.Init(gameObject.name);
      } else {
        Loadgame(numberBag);
      }


    }
}
