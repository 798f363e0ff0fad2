/*
 * Runs the main menu. It wires three buttons: one starts the game, one opens a store search and
 * one opens the privacy link. It also keeps the screen awake, asks for webcam permission and
 * grants a one-time 100 gold to players who have saved items. Finally it loops a demo animation.
 * RepeatBall slides bballObject from rightDot to x 0, then moves the display images under parant
 * and starts StartPlay. StartPlay steps press downward and squashes ImageToScaler. At its limit it
 * shows the destroyed pieces, lifts press, carries the images out to leftDot on bballObject,
 * resets them and calls RepeatBall again.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GlobalStats;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuControll : MonoBehaviour
{
    public Button _Do, _More, _PrivPolice;
    bool isStarted;
    public RectTransform parant, leftDot, rightDot, press;
    public float waitTime, startPosY, downerEndedPositionY, waitTimeFromSeconds, downerStepY, scaleStepY;
    bool isDown = false;
    bool isEnded = false, isDestroyed;
    public RectTransform imageToStatus, ImageToScaler, DestroyedObject, DestroyedObject2, handRect;
    public GameObject bballObject; public int StepCount;
    public string URL_PrivatePolice = "this is URL on Priv police";
    void Start()
    {
        // The object starts at rightDot, so the first slide comes in from there toward the centre.
        bballObject.GetComponent<RectTransform>().localPosition = rightDot.localPosition;
        // The scene position of press overwrites any inspector value. It is both the lift target
        // and the base of the downward limit.
        startPosY = press.localPosition.y;



        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.RequestUserAuthorization(UserAuthorization.WebCam);
        _Do.onClick.AddListener(() =>
        {
            SoundController.Instance.StopAllSrc();
            SoundController.Instance.Play("click");
            // Loads build index 1.
            SceneManager.LoadScene(1);
            AdmobController.Instance.SceneLoading();
        });

        _More.onClick.AddListener(
            () =>
            {
                SoundController.Instance.Play("click");
                Application.OpenURL("market://search?q=pub:BelroDor");
            });

        _PrivPolice.onClick.AddListener(
            () =>
            {
                SoundController.Instance.Play("click");
                Application.OpenURL(URL_PrivatePolice);
            });


        RepeatBall();

        // "AddedGoldNumber2" works as a one-time flag, and any stored value means the check
        // already ran. A stored 1 means the bonus was granted; a stored 2 means none was due.
        if (!PlayerPrefs.HasKey("AddedGoldNumber2"))
        {
            bool check = false;
            // Scans the keys getObj0 through getObj24. Any one that exists qualifies the player
            // for the bonus.
            for (int i = 0; i < 25; i++)
            {
                if (PlayerPrefs.HasKey("getObj" + i))
                {
                    check = true;
                    break;
                }
            }
            if (check)
            {
                PlayerPrefs.SetInt("AddedGoldNumber2", 1);
                GlobalObserver.GoldMoney += 100;
            }
            else
            {
                PlayerPrefs.SetInt("AddedGoldNumber2", 2);
            }


        }

    }

   

    public void RepeatBall()
    {
        isStarted = true;
        isDown = true;
        bballObject.GetComponent<RectTransform>().DOLocalMoveX(0, 0.8f).OnComplete(() =>
        {
            // Moving the images under parant detaches them from bballObject, so they stay in place
            // while press squashes them. They are moved back under bballObject before it slides
            // out.
            imageToStatus.SetParent(parant);
            ImageToScaler.SetParent(parant);
            DestroyedObject.SetParent(parant);
            DestroyedObject2.SetParent(parant);
            handRect.SetParent(parant);

            StartCoroutine(StartPlay());

        });
    }

    public IEnumerator StartPlay()
    {
        // Each pass either takes one downward step or runs the end sequence. The end sequence sets
        // isDown false, so the coroutine exits after one ending.
        while (isDown)
        {
            // Press keeps stepping until its y reaches startPosY - downerEndedPositionY. For
            // example, with 200 and 150 it stops once y is no longer above 50.
            if (press.localPosition.y > (startPosY - downerEndedPositionY) && !isEnded)
            {
                yield return new WaitForSeconds(waitTimeFromSeconds);
                var vec = press.localPosition;
                vec.y -= downerStepY;

                if (imageToStatus != null)
                    if (vec.y <= imageToStatus.localPosition.y)
                    {
                        if (!isEnded)
                        {
                            if (imageToStatus.gameObject.activeSelf)
                            {
                                ImageToScaler.gameObject.SetActive(true);
                                imageToStatus.gameObject.SetActive(false);
                            }
                            var scale = ImageToScaler.localScale;
                            // Each contact step lowers the y scale by scaleStepY, for example 1,
                            // then 0.9, then 0.8 with a step of 0.1. DestroyedObject gets the same
                            // scale so it matches when shown.
                            scale.y -= scaleStepY;
                            DestroyedObject.GetComponent<RectTransform>().localScale = scale;
                            ImageToScaler.localScale = scale;
                            StepCount++;
                        }
                    }

                press.localPosition = vec;
            }
            else
            {
                // Setting isEnded stops further steps until the final callback clears it.
                isEnded = true;
                yield return new WaitForEndOfFrame();
                isDown = false;
                if (DestroyedObject != null)
                {
                    DestroyedObject.gameObject.SetActive(true);
                }
                if (DestroyedObject2 != null)
                {
                    DestroyedObject2.gameObject.SetActive(true);
                }
                if (ImageToScaler != null)
                {
                    ImageToScaler.gameObject.SetActive(false);
                }

                yield return new WaitForSeconds(0.2f);
                handRect.gameObject.SetActive(true);

                // The tweens are chained through callbacks: a 0.2 s lift, then a 0.8 s move out,
                // then a reset and a restart.
                press.DOLocalMoveY(startPosY, 0.2f).OnComplete(() =>
                {
                    imageToStatus.SetParent(bballObject.GetComponent<RectTransform>());
                    ImageToScaler.SetParent(bballObject.GetComponent<RectTransform>());
                    DestroyedObject.SetParent(bballObject.GetComponent<RectTransform>());
                    DestroyedObject2.SetParent(bballObject.GetComponent<RectTransform>());
                    handRect.SetParent(bballObject.GetComponent<RectTransform>());

                    bballObject.GetComponent<RectTransform>().DOLocalMoveX(leftDot.localPosition.x, 0.8f).OnComplete(() =>
                       {
                           isEnded = false;
                           handRect.gameObject.SetActive(false);

                           // The object snaps back to rightDot so that the next RepeatBall slides
                           // it in again.
                           bballObject.GetComponent<RectTransform>().localPosition = rightDot.localPosition;

                           DestroyedObject.gameObject.SetActive(false);
                           DestroyedObject2.gameObject.SetActive(false);
                           ImageToScaler.gameObject.SetActive(false);
                           // Resetting the scales to one undoes the squash before the next cycle.
                           ImageToScaler.transform.localScale = Vector3.one;
                           DestroyedObject.transform.localScale = Vector3.one;
                           imageToStatus.gameObject.SetActive(true);
                           RepeatBall();
                       });

                });
            }
        }
        yield break;
    }

    IEnumerator waitCoro()
    {
        yield return new WaitForSeconds(waitTime);

        SceneManager.LoadScene(1);
        AdmobController.Instance.SceneLoading();
    }
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
