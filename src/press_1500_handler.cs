/*
 * Runs a press that moves a UI RectTransform down in steps onto the current object, shrinks that
 * object's height on each step after contact, and swaps it for destroyed pieces that pay out gold.
 * Start subscribes to GameController events. The InitNewObject and Reset handlers tween the press
 * back to its start, fling the current pieces with physics impulses and then destroy them;
 * InitNewObject also spawns the next prefab under noda_des_obj. While a stroke runs, a coroutine
 * records the transforms into RecHandler each frame, and the back-revisualization event plays them
 * back in reverse with Time.timeScale at zero. The shared flags isEnabled, isRec, isRepeat,
 * isDown, isEnded and isDestroyed decide which of these paths may run at a given moment.
 */
using DG.Tweening;
using GlobalStats;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// The base class supplies MechanismSum, PressSum, addSizeToVerticalOffset, GOLD_VALUE,
/// mechanismObjects, the rotate-machine calls and the valuer properties; here they only scale step
/// sizes, travel limits and the gold payout.
/// </summary>
public class press_1500_handler : pressBuster {

    [Header("END MAIN UPDATE PARAMS")]

    [Header("")]
    [Header("")]
    [Header("PRESS PHISICS PARAMS")]
    [Header("THIS is a press parametrs ")]
    public Button pressDown;
    public bool isStarted;
    /// <summary>
    /// Set once a stroke can go no lower. It makes IDwon return at once until a replay or a newly
    /// spawned object clears it.
    /// </summary>
    public bool isEnded;
    /// <summary>
    /// This press head is moved down by CoroDown. Its Y, minus addSizeToVerticalOffset, is compared
    /// with the object's top, the lowest allowed Y and StopPoint.
    /// </summary>
    public RectTransform pressRect;
    /// <summary>
    /// The intact view of the current object, taken from instans_handler.statical on each spawn. It
    /// is hidden on first contact, but its Y stays the contact line for later steps.
    /// </summary>
    public RectTransform imageToStatus;
    /// <summary>
    /// The crushing view, whose sizeDelta.y loses one step per press step. At or below
    /// ActualIH.destroyedScale.y it is hidden and the destroyed objects are shown.
    /// </summary>
    public RectTransform ImageToScaler;
    public RectTransform arrow;
    public Image filledImage;
    public GameObject DestroyedObject;
    public GameObject DestroyedObject2;

    /// <summary>
    /// The deepest travel below startPosition, multiplied by PressSum and by the object's
    /// DestroyDebuf2 (or DestroyDebuf) factor.
    /// </summary>
    public float downerEndedPositionY;
    /// <summary>
    /// The distance of one press step, always multiplied by MechanismSum. The same amount is taken
    /// from the object's height on each contact step.
    /// </summary>
    public float downerStepY;
    public float scaleStepY;
    public float angleStep;
    /// <summary>
    /// The pause between press steps. It also turns a number of steps into tween seconds for the
    /// arrow and fill gauges.
    /// </summary>
    public float waitTimeFromSeconds;
    /// <summary>
    /// Keeps CoroDown looping. IUp does not clear it; the stroke stops because IUp stops the
    /// coroutine itself.
    /// </summary>
    public bool isDown;

    private float actualTime;

    public RecordHandler RecHandler = new RecordHandler();
    private Quaternion richagQuat;
    public Vector2 startPosition;
    public Quaternion arrowSP;
    private float scaleValue = 1f;
    /// <summary>
    /// Stays false until DestroyStarted fires, so IDwon ignores input until the first object is
    /// ready.
    /// </summary>
    private bool isEnabled;

    public instans_handler StartIC;
    /// <summary>
    /// The loop flag for coroRecFrame. Every stop path clears it and calls StopCoroutine, so later
    /// checks read it correctly.
    /// </summary>
    private bool isRec;
    /// <summary>
    /// True for the length of a reverse replay. Input, InitNewObject, Reset and a second replay
    /// request are all ignored while it holds.
    /// </summary>
    private bool isRepeat;
    public Coroutine coroRec;
    private Coroutine coroDownVar;

    /// <summary>
    /// Set when the press reaches StopPoint or can descend no further. It ends recording after that
    /// frame is captured and is passed to ApplyFrame on replay.
    /// </summary>
    public bool isDestroyed;
    public int StepCount;
    public RectTransform StopPoint;
    public bool SetedCoins;
    #region Mechanism Session
    [Header("instantiater")]
    public RectTransform noda_des_obj;
    [Header("instantiater")]
    public RectTransform create_point;
    public GameObject buttonStartNode;
    /// <summary>
    /// The current object; null means nothing is loaded. Reset and replay do nothing while it is
    /// null.
    /// </summary>
    public instans_handler ActualIH;
    #endregion
    public float FILED_BUFF_MAXIMIZTION = 0.02f;

    /// <summary>
    /// Captures one step per frame at end of frame. The list is rebuilt in the same order each
    /// time, so every step holds the same transforms in the same slots.
    /// </summary>
    private IEnumerator coroRecFrame() {
        isRec = true;
        while (isRec) {
            List<RectTransform> rtList = new List<RectTransform>();
            rtList.Add(imageToStatus);
            rtList.Add(pressRect);
            foreach (RectTransform trans in mechanismObjects) {
                rtList.Add(trans);
            }
            rtList.Add(arrow);
            rtList.Add(filledImage.GetComponent<RectTransform>());
            rtList.Add(ImageToScaler);
            rtList.Add(DestroyedObject.GetComponent<RectTransform>());
            rtList.Add(DestroyedObject2.GetComponent<RectTransform>());
            RecHandler.InitializeStep(rtList, DestroyedObject2);
            // The frame in which isDestroyed is first seen is still recorded before the loop
            // stops, so the crushed state ends the recording.
            if (isDestroyed) {
                isRec = false;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Freezes scaled time so physics and WaitForSeconds waits pause during replay.
    /// WaitForEndOfFrame still advances, which lets coroRepeat keep stepping.
    /// </summary>
    public void StartRepeat() {
        Time.timeScale = 0;
        StartCoroutine(coroRepeat());
    }

    /// <summary>
    /// Stops recording first so the replay does not record itself. The flags and the idle sound are
    /// restored only after every frame has been applied.
    /// </summary>
    public IEnumerator coroRepeat() {
        if (isRec) {
            isRec = false;
            StopCoroutine(coroRec);
        }

        if (ActualIH == null) {
            yield break;
        }
        if (isRepeat) {
            yield break;
        }
        isRepeat = true;

        // Walks the frames from newest to oldest down to index 0, the state when recording began.
        // A frame only costs a rendered frame when ApplyFrame returns true.
        for (int i = RecHandler.FrameCount - 1; i >= 0; i--) {
            bool needFrame = RecHandler.ApplyFrame(i, isDestroyed);
            if (needFrame)
                yield return new WaitForEndOfFrame();
        }
        // After rewinding to the first recorded state, the idle sound is restarted and the
        // recording cleared. isEnded and isDestroyed are reset so the rewound object can be
        // pressed again.
        SoundController.Instance.Play((ActualIH != null ? ActualIH.NumericSound : 100) + "Idle");
        RecHandler.Reinitialize();

        Time.timeScale = 1;
        isEnded = false;
        isDestroyed = false;
        isRepeat = false;
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// The start pose is stored before any handler can move the press, because every raise tweens
    /// back to startPosition. The handlers are subscribed before InitObject, so any events that
    /// call raises reach them.
    /// </summary>
    void Start() {
        startPosition = pressRect.localPosition;
        arrowSP = arrow.localRotation;
        InitializeObject();
        ResetEvent();
        GameController.Instance.BackRevisualizationEvent += () => {
            if (ActualIH != null&&!isRepeat) {
                StartRepeat();
            }
        };
        GameController.Instance.DestroyStarted += () => {
            isEnabled = true;
        };
        GameController.Instance.InitObject(StartIC, 10);
    }
    /// <summary>
    /// Starts a press stroke. isDown is cleared before the isEnded/isRepeat check, so a blocked
    /// press leaves no stroke looping.
    /// </summary>
    public void IDwon() {
        if (!isEnabled) {
            return;
        }
        isDown = false;

        if (isEnded || isRepeat) {
            return;
        }

        StartRotateMachine();
        if (!isRec) {
            coroRec = StartCoroutine(coroRecFrame());
        }
        SoundController.Instance.Play("press_start");
        SoundController.Instance.Play("press_loop" + MechanismIntLevel, true);

        isDown = true;
        // Estimates the time until contact: the gap from the press bottom to the object's top,
        // divided by one step's size, gives a step count, and that count times the step pause
        // gives seconds. With a gap of 300-100, downerStepY 10, MechanismSum 1 and a pause of
        // 0.05, that is 20 steps, or 1 second to swing the arrow to 200 and fill to 0.1.
        float timeForPress = 0f;
        if (imageToStatus != null) {
            if (imageToStatus.localPosition.y < pressRect.localPosition.y - addSizeToVerticalOffset()) {
                timeForPress = pressRect.localPosition.y - addSizeToVerticalOffset() - imageToStatus.localPosition.y;

                timeForPress /= (downerStepY * MechanismSum());
                timeForPress *= (waitTimeFromSeconds);

                arrow.DOLocalRotate(new Vector3(0, 0, 200), timeForPress);
                filledImage.DOFillAmount(0.1f, timeForPress);
            }
        }
        // The descent itself runs in CoroDown. Its handle is kept so IUp can stop it.
        coroDownVar = StartCoroutine(CoroDown());
    }
    /// <summary>
    /// Ends a stroke: it stops the descent and the recording, and it kills the gauge tweens where
    /// they stand.
    /// </summary>
    public void IUp() {
        if (coroDownVar != null) {
            StopCoroutine(coroDownVar);
        }

        if (coroRec != null) {
            isRec = false;
            StopCoroutine(coroRec);
        }

        StopRotateMachine();
        scaleValue = 1f;
        filledImage.DOKill();
        arrow.DOKill();
        // isDownCheck is set only once CoroDown has actually taken a step, so press_end plays only
        // for a press that moved.
        if (!isDownCheck) {
            return;
        }
        isDownCheck = false;
        SoundController.Instance.StopAllSrc();
        SoundController.Instance.Play("press_end");
    }

    bool isDownCheck;
    private IEnumerator CoroDown() {
        while (isDown) {
            // The press may keep descending while its bottom is above the lowest Y and the stroke
            // is neither ended nor destroyed. The lowest Y is startPosition.y minus
            // downerEndedPositionY times DestroyDebuf2 times PressSum; for example 300 - 250*1*1 =
            // 50.
            if ((pressRect.localPosition.y - addSizeToVerticalOffset()) > startPosition.y - (downerEndedPositionY * (ActualIH != null ? ActualIH.DestroyDebuf2 : 1) * PressSum()) && !isEnded && !isDestroyed) {
                isDownCheck = true;
                yield return new WaitForSeconds(waitTimeFromSeconds);
                Vector3 vec = pressRect.localPosition;
                // The next position is only computed here. It is written to pressRect at the end
                // of the step, after the contact, threshold and StopPoint checks.
                vec.y -= downerStepY * MechanismSum();

                if (imageToStatus != null) {
                    // Contact is made when the next bottom reaches or passes the object's top.
                    // From then on each step crushes the object.
                    if ((vec.y - addSizeToVerticalOffset()) <= imageToStatus.localPosition.y && !isEnded) {
                        // The time left until the lowest point: (bottom - lowest) / step * pause.
                        // A bottom at 100 with the lowest at 50, step 10 and pause 0.05 gives 0.25
                        // s to run the gauge back to zero rotation and full fill.
                        float timeForPress = (((pressRect.localPosition.y - addSizeToVerticalOffset()) - (startPosition.y - (downerEndedPositionY * (ActualIH != null ? ActualIH.DestroyDebuf : 1) * PressSum()))));
                        timeForPress /= (downerStepY * MechanismSum());
                        timeForPress *= (waitTimeFromSeconds);
                        arrow.DOKill();
                        filledImage.DOKill();
                        // Once the crushing view is hidden and the object has caBoom set, the
                        // gauge tweens are not restarted.
                        bool skipTween = !ImageToScaler.gameObject.activeSelf && ActualIH != null && ActualIH.caBoom;
                        if (!skipTween) {
                            arrow.DOLocalRotate(Vector3.zero, timeForPress, RotateMode.FastBeyond360);
                            filledImage.DOFillAmount(1f, timeForPress);
                        }
                        if (ImageToScaler != null) {
                            if (ImageToScaler.gameObject.activeSelf) {
                                SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Idle");
                                SoundController.Instance.PlayNotPlaying((ActualIH != null ? ActualIH.NumericSound : 100) + "Down");
                            }
                        }
                        // On the first contact step the intact view is swapped for the crushing
                        // view. Later steps skip this because imageToStatus is then inactive.
                        if (imageToStatus.gameObject.activeSelf) {
                            ImageToScaler.gameObject.SetActive(true);
                            imageToStatus.gameObject.SetActive(false);
                        }

                        // The crushing view and the destroyed object both lose the same step of
                        // height, so the pieces appear at the crushed height.
                        Vector2 vecs = ImageToScaler.sizeDelta;
                        vecs.y -= downerStepY * MechanismSum();
                        ImageToScaler.sizeDelta = vecs;

                        RectTransform dRect = DestroyedObject.GetComponent<RectTransform>();

                        Vector2 vecsd = dRect.sizeDelta;
                        vecsd.y -= downerStepY * MechanismSum();

                        dRect.sizeDelta = vecsd;
                        StepCount++;
                    }
                }
                // The activeSelf check makes this payout happen once per object, since the
                // crushing view is hidden right away. Gold is RoundToInt(GOLD_VALUE × sum of the
                // four valuers); GOLD_VALUE 10 with a sum of 1.25 gives 12.5, which rounds to the
                // even 12.
                if (ImageToScaler.sizeDelta.y <= ActualIH.destroyedScale.y && ImageToScaler != null) {
                    if (ImageToScaler.gameObject.activeSelf) {

                        ImageToScaler.gameObject.SetActive(false);

                        if (DestroyedObject != null) {
                            DestroyedObject.SetActive(true);
                        }

                        if (DestroyedObject2 != null) {
                            DestroyedObject2.SetActive(true);
                        }
                        SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Idle");
                        SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Down");
                        SoundController.Instance.Play((ActualIH != null ? ActualIH.NumericSound : 100) + "Finish");
                        SoundController.Instance.Play((ActualIH != null ? ActualIH.NumericSound : 100) + "Finish2");
                        GlobalStats.GlobalObserver.GoldMoney += Mathf.RoundToInt( GOLD_VALUE * (GetMechanismValuer + GetPlatformValuer + GetPresslValuer + GetMonometrValuer));
                    }
                }
                // Reaching StopPoint marks the object destroyed. The next pass then takes the else
                // branch and ends the stroke.
                if (pressRect.localPosition.y - addSizeToVerticalOffset() <= StopPoint.localPosition.y) {
                    arrow.DOKill();
                    filledImage.DOKill();
                    isDestroyed = true;
                }
                pressRect.localPosition = vec;
            }
            else {
                // In this branch the stroke is over. The sounds and machine stop only on the first
                // pass; the loop then idles two frames at a time while isDown stays set.
                bool isDestroyLocal = ImageToScaler.sizeDelta.y <= ActualIH.destroyedScale.y;
                isDestroyed = true;
                if (!isEnded) {
                    StopRotateMachine();
                    SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Idle");
                    SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Down");
                }

                isEnded = true;
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();

            }
        }
    }
    /// <summary>
    /// Registers the handler that clears away the current object and brings in the next one. It
    /// does nothing during a replay.
    /// </summary>
    public void InitializeObject() {
        GameController.Instance.InitNewObject += (instans_handler value, int IVal) => {
            if (isRepeat) {
                return;
            }
            arrow.localEulerAngles = new Vector3(0, 0, 260);
            filledImage.fillAmount = 0;
            float tmFallDestroy = 0.0001f;

            if (pressRect.localPosition.y != startPosition.y) {
                float destroyDebuf = (ActualIH != null ? ActualIH.DestroyDebuf : 1f);
                // The DestroyDebuf terms cancel out, leaving (start - y)/50. A press at 200 with
                // its start at 300 gives 2, so the raise tween lasts 1 s. A press at or above its
                // start falls back to 0.0001.
                tmFallDestroy = ((pressRect.localPosition.y - downerEndedPositionY * destroyDebuf) - (startPosition.y - (downerEndedPositionY * destroyDebuf))) / -50;
            }
            // The payout base for the incoming object comes from the event's integer argument.
            GOLD_VALUE = IVal;
            SetedCoins = false;

            if (tmFallDestroy <= 0)
                tmFallDestroy = 0.0001f;

            // This kills CoroDown and the recording coroutine, but isRec may stay set. That is why
            // the spawn paths below check isRec and reinitialize RecHandler.
            StopAllCoroutines();
            if (ActualIH != null) {
                SoundController.Instance.Play("press_start");
                SoundController.Instance.Play("press_loop" + MechanismIntLevel, true);
            }
            StartRotateMachine();
            // After the raise, either the old object is flung and replaced 0.4 s later by
            // coroInstance, or, with nothing loaded, the new prefab is spawned at once.
            pressRect.DOLocalMoveY(startPosition.y, tmFallDestroy / 2).OnComplete(() => {
                StopRotateMachine();
                SoundController.Instance.StopAllSrc();
                isDown = false;
                if (ActualIH != null) {
                    SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Idle");
                    SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Down");
                    SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Finish");
                    SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Finish2");
                    SoundController.Instance.Play("trash");
                    if (imageToStatus.gameObject.activeSelf) {
                        // Each active part gets an impulse scaled by its gravityScale; a gsc of 2
                        // gives (300, 80). The child bodies of the destroyed objects are pushed
                        // too, but not their root, which is pushed on its own afterward.
                        float gsc = imageToStatus.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                        imageToStatus.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                        imageToStatus.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150 * gsc, 40 * gsc), ForceMode2D.Impulse);
                    }
                    if (ImageToScaler.gameObject.activeSelf) {
                        float gsc = ImageToScaler.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                        ImageToScaler.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                        ImageToScaler.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150 * gsc, 40 * gsc), ForceMode2D.Impulse);
                    }
                    if (DestroyedObject.activeSelf) {
                        float gsc = DestroyedObject.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                        DestroyedObject.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                        foreach (var a in DestroyedObject.GetComponentsInChildren<Rigidbody2D>().Where(t => t != null && t.gameObject != DestroyedObject)) {
                            a.AddForce(new Vector2(150 * gsc, 40 * gsc), ForceMode2D.Impulse);
                        }
                        // Clears the recording flag 0.2 s later.
                        StartCoroutine(coroStop());
                        DestroyedObject.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150 * gsc, 40 * gsc), ForceMode2D.Impulse);
                    }
                    if (DestroyedObject2.activeSelf) {
                        float gsc = DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().gravityScale;

                        DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                        foreach (var a in DestroyedObject2.GetComponentsInChildren<Rigidbody2D>().Where(t => t != null && t.gameObject != DestroyedObject2)) {
                            a.AddForce(new Vector2(150 * gsc, 40 * gsc), ForceMode2D.Impulse);
                        }
                        StartCoroutine(coroStop());
                        DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150 * gsc, 40 * gsc), ForceMode2D.Impulse);


                    }
                    StartCoroutine(coroInstance(value));
                }
                else {

                    // The immediate spawn path, used when no object is loaded. It sets up the same
                    // references as coroInstance.
                    GameObject spawned = Instantiate(value.gameObject, noda_des_obj);
                    spawned.GetComponent<RectTransform>().localPosition = create_point.localPosition;
                    if (isRec) {
                        if (coroRec != null) {
                            StopCoroutine(coroRec);
                        }
                        isRec = false;
                        RecHandler.Reinitialize();
                    }
                    RecHandler.Reinitialize();
                    instans_handler iHLocal = spawned.GetComponent<instans_handler>();
                    // The parts are taken from the prefab's instans_handler and reparented to
                    // noda_des_obj. They then move independently of the prefab root and are
                    // destroyed one by one later.
                    imageToStatus = iHLocal.statical;
                    ImageToScaler = iHLocal.destroying;
                    DestroyedObject = iHLocal.destroyed.gameObject;
                    DestroyedObject2 = iHLocal.destoyed2.gameObject;
                    ActualIH = iHLocal;
                    SoundController.Instance.Play((ActualIH != null ? ActualIH.NumericSound : 100) + "Idle");
                    imageToStatus.SetParent(noda_des_obj);
                    ImageToScaler.SetParent(noda_des_obj);
                    DestroyedObject.GetComponent<RectTransform>().SetParent(noda_des_obj);
                    DestroyedObject2.GetComponent<RectTransform>().SetParent(noda_des_obj);
                    isEnded = false;
                    // Announces the new object through eventHandl. isEnded and isDestroyed are
                    // cleared so IDwon can start a stroke on it.
                    GameController.Instance.eventHandl(EventsName.DestroyStarted);
                    isDestroyed = false;
                }
            });
        };
    }
    /// <summary>
    /// Ends recording after a short scaled-time delay, once the impulses have been applied.
    /// </summary>
    IEnumerator coroStop() {
        yield return new WaitForSeconds(0.2f);
        if (coroRec != null) {
            isRec = false;
            StopCoroutine(coroRec);
        }
    }
    /// <summary>
    /// Waits 0.4 scaled seconds so the flung pieces can fly. It then destroys the old prefab root
    /// and each reparented piece, and spawns the replacement exactly as the immediate path does.
    /// </summary>
    IEnumerator coroInstance(instans_handler value) {
        yield return new WaitForSeconds(0.4f);
        if (isRec) {
            if (coroRec != null) {
                StopCoroutine(coroRec);
            }
            isRec = false;
            RecHandler.Reinitialize();
        }
        if (ActualIH != null) {
            if (ActualIH.gameObject != null) {
                Destroy(ActualIH.gameObject);
            }
            if (imageToStatus != null && imageToStatus.gameObject != null) {
                Destroy(imageToStatus.gameObject);
            }
            if (ImageToScaler != null && ImageToScaler.gameObject != null) {
                Destroy(ImageToScaler.gameObject);
            }
            if (DestroyedObject != null) {
                Destroy(DestroyedObject);
            }
            if (DestroyedObject2 != null) {
                Destroy(DestroyedObject2);
            }
        }
        ActualIH = null;
        RecHandler.Reinitialize();
        GameObject spawned = Instantiate(value.gameObject, noda_des_obj);
        spawned.GetComponent<RectTransform>().localPosition = create_point.localPosition;
        instans_handler iHLocal = spawned.GetComponent<instans_handler>();
        imageToStatus = iHLocal.statical;
        ImageToScaler = iHLocal.destroying;
        DestroyedObject = iHLocal.destroyed.gameObject;
        DestroyedObject2 = iHLocal.destoyed2.gameObject;
        ActualIH = iHLocal;
        SoundController.Instance.Play((ActualIH != null ? ActualIH.NumericSound : 100) + "Idle");
        imageToStatus.SetParent(noda_des_obj);
        ImageToScaler.SetParent(noda_des_obj);
        DestroyedObject.GetComponent<RectTransform>().SetParent(noda_des_obj);
        DestroyedObject2.GetComponent<RectTransform>().SetParent(noda_des_obj);
        isEnded = false;
        GameController.Instance.eventHandl(EventsName.DestroyStarted);
        isDestroyed = false;
    }
    /// <summary>
    /// Registers the Reset handler. It raises and flings like InitNewObject but spawns nothing,
    /// leaving ActualIH null until a later InitNewObject spawns an object at once.
    /// </summary>
    public void ResetEvent() {
        GameController.Instance.Reset += () => {
            if (ActualIH == null) {
                return;
            }
            if (isRepeat) {
                return;
            }
            arrow.localEulerAngles = new Vector3(0, 0, 260);
            filledImage.fillAmount = 0;
            float tmFallDestroy = 0.0001f;

            if (pressRect.localPosition.y != startPosition.y) {
                float destroyDebuf = ActualIH != null ? ActualIH.DestroyDebuf : 1f;
                tmFallDestroy = ((pressRect.localPosition.y - (downerEndedPositionY * destroyDebuf)) - (startPosition.y - downerEndedPositionY * destroyDebuf)) / -50;
            }
            // Setting both flags before the raise makes IDwon return and stops CoroDown from
            // descending until a new object clears them.
            isEnded = true;
            isDestroyed = true;
            if (tmFallDestroy <= 0)
                tmFallDestroy = 0.0001f;

            StopAllCoroutines();
            SoundController.Instance.Play("press_start");
            SoundController.Instance.Play("press_loop" + MechanismIntLevel, true);
            StartRotateMachine();
            // The raise tween takes half of tmFallDestroy, using the same (start - y)/50 timing as
            // the new-object path.
            pressRect.DOLocalMoveY(startPosition.y, tmFallDestroy / 2).OnComplete(() => {
                StopRotateMachine();
                SoundController.Instance.StopAllSrc();
                isDown = false;
                SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Idle");
                SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Down");
                SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Finish");
                SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Finish2");
                SoundController.Instance.Play("trash");
                if (ActualIH != null) {
                    if (imageToStatus.gameObject.activeSelf) {
                        float gsc = imageToStatus.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                        imageToStatus.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                        imageToStatus.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150 * gsc, 40 * gsc), ForceMode2D.Impulse);
                    }
                    if (ImageToScaler.gameObject.activeSelf) {
                        float gsc = ImageToScaler.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                        ImageToScaler.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                        ImageToScaler.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150 * gsc, 40 * gsc), ForceMode2D.Impulse);
                    }
                    if (DestroyedObject.activeSelf) {
                        float gsc = DestroyedObject.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                        DestroyedObject.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                        foreach (var a in DestroyedObject.GetComponentsInChildren<Rigidbody2D>().Where(t => t != null && t.gameObject != DestroyedObject)) {
                            a.AddForce(new Vector2(150 * gsc, 40 * gsc), ForceMode2D.Impulse);
                        }
                        DestroyedObject.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150 * gsc, 40 * gsc), ForceMode2D.Impulse);
                    }
                    if (DestroyedObject2.activeSelf) {
                        float gsc = DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                        DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                        foreach (var a in DestroyedObject2.GetComponentsInChildren<Rigidbody2D>().Where(t => t != null && t.gameObject != DestroyedObject2)) {
                            a.AddForce(new Vector2(150 * gsc, 40 * gsc), ForceMode2D.Impulse);
                        }
                        DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150 * gsc, 40 * gsc), ForceMode2D.Impulse);
                    }
                    StartCoroutine(coroDestroy());
                }
            });
        };
    }
    /// <summary>
    /// After the fling delay, this destroys the old object's root and its reparented pieces. It
    /// then clears ActualIH and the recording, so replay and Reset do nothing until a new object
    /// arrives.
    /// </summary>
    IEnumerator coroDestroy() {
        yield return new WaitForSeconds(0.4f);
        if (isRec) {
            if (coroRec != null) {
                StopCoroutine(coroRec);
            }
            isRec = false;
            RecHandler.Reinitialize();
        }
        if (ActualIH != null) {
            if (ActualIH.gameObject != null) {
                Destroy(ActualIH.gameObject);
            }
            if (imageToStatus != null && imageToStatus.gameObject != null) {
                Destroy(imageToStatus.gameObject);
            }
            if (ImageToScaler != null && ImageToScaler.gameObject != null) {
                Destroy(ImageToScaler.gameObject);
            }
            if (DestroyedObject != null) {
                Destroy(DestroyedObject);
            }
            if (DestroyedObject2 != null) {
                Destroy(DestroyedObject2);
            }
        }
        ActualIH = null;
        RecHandler.Reinitialize();
    }
}
