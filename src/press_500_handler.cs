/*
 * Animates a UI press that crushes a spawned object one step at a time while the player holds it
 * down, records each frame of the stroke, and can replay it backwards. IDwon starts two
 * coroutines: coroRecFrame, which snapshots the RectTransforms every frame, and CoroDown, which
 * lowers pressRect by downerStepY * MechanismSum() per waitTimeFromSeconds. Once the press reaches
 * the object, CoroDown swaps its intact image for a shrinking one, and when that image's height
 * falls to the instance's destroyedScale it shows the broken pieces and awards gold. IUp stops
 * both coroutines. The GameController events InitNewObject and Reset raise the press back to
 * startPosition, fling the current pieces aside with impulses, and destroy them; InitNewObject
 * then spawns the next prefab. The flags isEnabled, isRec, isRepeat, isEnded and isDestroyed are
 * shared by all these paths and decide which of them may act.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class press_500_handler : pressBuster
{

    #region END MAIN UPDATE PARAMS

    [Header("END MAIN UPDATE PARAMS")] [Header("")] [Header("")] [Header("PRESS PHISICS PARAMS")] [Header("THIS is a press parametrs")]
    public Button pressDown;

    public bool isStarted;
    /// <summary>
    /// Set when CoroDown reaches its lower limit and by the Reset handler. While it is set, IDwon
    /// does nothing; coroRepeat or a new spawn clears it.
    /// </summary>
    public bool isEnded;
    /// <summary>
    /// The moving press head. Its localPosition.y minus addSizeToVerticalOffset() is compared
    /// against the object's top, the lower limit and StopPoint.
    /// </summary>
    public RectTransform pressRect;
    /// <summary>
    /// Rotated to identity while the press is held and tweened back to richagQuat on release.
    /// </summary>
    public RectTransform richag;
    /// <summary>
    /// The intact image of the current object, taken from each spawned instans_handler's statical.
    /// It is hidden on first contact with the press.
    /// </summary>
    public RectTransform imageToStatus;
    /// <summary>
    /// The shrinking image. Its sizeDelta.y drops by one step distance per crushing step, and
    /// reaching ActualIH.destroyedScale.y triggers destruction.
    /// </summary>
    public RectTransform ImageToScaler;
    /// <summary>
    /// Gauge needle. It sits at 260 degrees at rest, is tweened to 200 while the press approaches,
    /// and to 0 while crushing.
    /// </summary>
    public RectTransform arrow;
    /// <summary>
    /// Gauge fill. It is 0 at rest, 0.1 by the time the press reaches the object, and 1 at the
    /// lower limit.
    /// </summary>
    public Image filledImage;
    /// <summary>
    /// Broken versions of the object. They are shown when it is destroyed, and DestroyedObject's
    /// height shrinks together with ImageToScaler so the sizes match when it appears.
    /// </summary>
    public GameObject DestroyedObject, DestroyedObject2;
    /// <summary>
    /// downerStepY is the per-step distance before scaling by MechanismSum(). downerEndedPositionY,
    /// scaled by DestroyDebuf and PressSum(), sets how far below startPosition the press may go.
    /// </summary>
    public float downerEndedPositionY, downerStepY, scaleStepY, angleStep;
    /// <summary>
    /// Scaled-time delay between steps. It also converts a number of remaining steps into tween
    /// seconds.
    /// </summary>
    public float waitTimeFromSeconds;
    /// <summary>
    /// Loop condition for CoroDown. IDwon sets it, and IUp and the rise-tween completions clear it.
    /// </summary>
    public bool isDown;
    private float actualTime;

    #endregion


    /// <summary>
    /// Holds the recorded frames. Every path that changes the object calls Reinitialize so that a
    /// replay never mixes frames from two objects.
    /// </summary>
    public RecordHandler RecHandler = new RecordHandler();

    /// <summary>
    /// Takes one snapshot per rendered frame. The list is rebuilt each time because spawning
    /// replaces imageToStatus, ImageToScaler and both destroyed objects, and mechanismObjects comes
    /// from the base class.
    /// </summary>
    IEnumerator coroRecFrame()
    {
        isRec = true;
        while (isRec)
        {

            List<RectTransform> rtList = new List<RectTransform>();
            rtList.Add(imageToStatus);
            rtList.Add(pressRect);
            foreach (var mechanismObject in mechanismObjects)
            {
                rtList.Add(mechanismObject);
            }
            rtList.Add(arrow);
            rtList.Add(filledImage.GetComponent<RectTransform>());
            rtList.Add(ImageToScaler);
            rtList.Add(DestroyedObject.GetComponent<RectTransform>());
            rtList.Add(DestroyedObject2.GetComponent<RectTransform>());
            RecHandler.InitializeStep(rtList
                , DestroyedObject2);
            // Clearing isRec here still lets this frame's snapshot, which shows the destroyed
            // state, be the last one; the while check then exits after the yield.
            if (isDestroyed)
            {
                isRec = false;
            }

            yield return new WaitForEndOfFrame();
        }
    }


    private float scaleValue = 1f;

    public float TuningBuff = 0.7f;
    public float FILED_BUFF_MAXIMIZTION = 0.02f;

    /// <summary>
    /// Lever rest rotation, captured in Start before any tween moves it.
    /// </summary>
    Quaternion richagQuat;
    /// <summary>
    /// Rest position of the press head, captured in Start. Both the lower limit and the rise tweens
    /// are measured from it.
    /// </summary>
    public Vector2 startPosition;
    public Quaternion arrowSP;

    /// <summary>
    /// Becomes true when DestroyStarted fires after a spawn. It is cleared while the press rises
    /// for a new object or a reset, so input is ignored during those tweens.
    /// </summary>
    private bool isEnabled;

    /// <summary>
    /// First prefab passed to GameController.InitObject from Start.
    /// </summary>
    public instans_handler StartIC;

    /// <summary>
    /// True while coroRecFrame runs. Every StopCoroutine(coroRec) is paired with clearing it,
    /// except StopAllCoroutines, which is why the completion paths check it again.
    /// </summary>
    private bool isRec;

    /// <summary>
    /// True during replay. IDwon, the InitNewObject handler, the Reset handler and the
    /// back-revisualization handler all ignore their triggers while it is set.
    /// </summary>
    private bool isRepeat;


    /// <summary>
    /// Set once at least one step has run during the current hold. IUp only clears the gauge tweens
    /// and plays the end sound when it is set.
    /// </summary>
    bool isDownCheck;

    /// <summary>
    /// Set when CoroDown reaches the bottom and cleared when a new object is announced.
    /// </summary>
    public bool SetedCoins;

    public Coroutine coroRec;

    public GameObject nodaObj;
    public GameObject handObject;

    private Coroutine coroDownVar;

    /// <summary>
    /// Set once the press head reaches StopPoint or the lower limit. It ends recording and keeps
    /// CoroDown in its finished branch.
    /// </summary>
    public bool isDestroyed;

    /// <summary>
    /// Incremented on each crushing step.
    /// </summary>
    public int StepCount = 0;
    public bool isDestroyCrafted;

    /// <summary>
    /// When the press head, before its step is applied, is at or below this y during crushing, the
    /// object counts as destroyed.
    /// </summary>
    public RectTransform StopPoint;
    [Header("instantiater")]
    public RectTransform noda_des_obj; //куда спавнится
    [Header("instantiater")]
    public RectTransform create_point; //где спавнится

    public GameObject buttonStartNode;

    /// <summary>
    /// The current spawned instance. It is null before the first spawn and between teardown and
    /// respawn.
    /// </summary>
    public instans_handler ActualIH;

    /// <summary>
    /// The back-revisualization handler checks the same conditions that coroRepeat checks, and
    /// coroRepeat restores timeScale to 1 when it finishes.
    /// </summary>
    public void StartRepeat()
    {
        Time.timeScale = 0f;
        StartCoroutine(coroRepeat());
    }

    /// <summary>
    /// Replays the recorded stroke from the newest frame back to index 0, the state when recording
    /// began. It runs at timeScale 0, so scaled waits and physics are paused, while
    /// WaitForEndOfFrame still advances one replay step per rendered frame.
    /// </summary>
    public IEnumerator coroRepeat()
    {
        if (ActualIH != null && !isRepeat)
        {
            isRepeat = true;
            // Recording stops first so that the replay's own frames are not captured.
            if (isRec)
            {
                isRec = false;
                StopCoroutine(coroRec);
            }
            foreach (var particles in DestroyedObject.GetComponentsInChildren<ParticleSystem>())
            {
                particles.time = -1;
            }
            // A frame only yields when ApplyFrame returns true, so frames it reports as not
            // needed are applied within the same rendered frame.
            for (int i = RecHandler.FrameCount - 1; i >= 0; i--)
            {
                bool needFrame = RecHandler.ApplyFrame(i, isDestroyed);
                if (needFrame)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            // After rewinding, the object is back at its starting state, so its idle sound
            // resumes.
            SoundController.Instance.Play((ActualIH != null ? ActualIH.NumericSound : 100) + "Idle");
            // Clears the frames so the next hold records a fresh stroke.
            RecHandler.Reinitialize();
            Time.timeScale = 1f;
            // Clearing isEnded and isDestroyed lets the restored object be pressed again.
            isEnded = false;
            isDestroyed = false;
            isRepeat = false;
            yield return new WaitForEndOfFrame();
        }
    }

    void Awake()
    {
    }
    /// <summary>
    /// The rest poses must be captured before the handlers below can start tweens.
    /// </summary>
    void Start()
    {
        startPosition = pressRect.localPosition;
        richagQuat = richag.localRotation;
        arrowSP = arrow.localRotation;
        handObject.SetActive(false);
        
        // Both handlers are subscribed before InitObject runs, so an InitNewObject raised during
        // that call is received here.
        InitializeObject();
        ResetEvent();
        
        GameController.Instance.BackRevisualizationEvent += delegate
        {
            if (ActualIH != null && !isRepeat)
            {
                StartRepeat();
            }
        };
        GameController.Instance.DestroyStarted += delegate
        {
            isEnabled = true;
            // The hand hint appears only until the first press writes the "tutor" key.
            if (!PlayerPrefs.HasKey("tutor"))
            {
                handObject.SetActive(true);
            }
        };
        GameController.Instance.InitObject(StartIC, 10);

    }

    /// <summary>
    /// Guards run in order: input is disabled, the stroke has ended, or a replay is running. If
    /// recording is not already active, a new recording coroutine is started; it appends to the
    /// same RecHandler, so several holds on one object form one replay.
    /// </summary>
    public void IDwon()
    {
        if (!isEnabled)
        {
            return;
        }
        if (isEnded || isRepeat)
        {
            return;
        }
        if (!isRec)
        {
            coroRec = StartCoroutine(coroRecFrame());
        }
        SoundController.Instance.Play("press_start");
        SoundController.Instance.Play("press_loop" + MechanismIntLevel, true);
        if (!PlayerPrefs.HasKey("tutor"))
        {
            PlayerPrefs.SetInt("tutor", 1);
        }
        handObject.SetActive(false);
        isDown = true;
        StartRotateMachine();
        coroDownVar = StartCoroutine(CoroDown());
        // Killing the lever tween first keeps the release tween from fighting this one.
        richag.DOKill();
        richag.DORotateQuaternion(Quaternion.identity, 0.1f);
        // Converts the gap to the object's top into seconds. For example, head 300, offset 20 and
        // top 100 give a gap of 180; with step 10 and MechanismSum 2 that is 9 steps, and with a
        // wait of 0.1 it is 0.9 s. If the object is not below the head, time stays 0 and nothing
        // is tweened.
        float time = 0;
        if (imageToStatus != null)
        {
            if (imageToStatus.localPosition.y < pressRect.localPosition.y - addSizeToVerticalOffset())
            {
                time = (pressRect.localPosition.y - addSizeToVerticalOffset()) - (imageToStatus.localPosition.y);
                time /= downerStepY * MechanismSum();
                time *= waitTimeFromSeconds;
                arrow.DOLocalRotate(new Vector3(0f, 0f, 200f), time);
                filledImage.DOFillAmount(0.1f, time);
            }
        }
    }

    /// <summary>
    /// Motion and recording stop even if IDwon returned early. The next IDwon starts a new
    /// recording coroutine that continues into the same RecHandler.
    /// </summary>
    public void IUp()
    {
        isDown = false;
        StopRotateMachine();
        if (coroDownVar != null)
        {
            StopCoroutine(coroDownVar);
        }

        if (coroRec != null)
        {
            isRec = false;
            StopCoroutine(coroRec);
        }

        richag.DOKill();
        richag.DORotateQuaternion(richagQuat, 0.1f);
        // If no step ran during this hold, the gauge tweens and sounds are left running.
        if (!isDownCheck)
        {
            return;
        }
        isDownCheck = false;
        scaleValue = 1f;
        filledImage.DOKill();
        arrow.DOKill();
        SoundController.Instance.StopAllSrc();
        SoundController.Instance.Play("press_end");
    }

    /// <summary>
    /// Each iteration either advances one step or, once the lower limit is reached or the stroke
    /// has ended, runs the finished branch. For example, start 300, downerEndedPositionY 200,
    /// DestroyDebuf 1 and PressSum 1 put the limit at 100.
    /// </summary>
    IEnumerator CoroDown()
    {

        while (isDown)
        {
            if (pressRect.localPosition.y - addSizeToVerticalOffset() >
                startPosition.y - downerEndedPositionY*(ActualIH != null ? ActualIH.DestroyDebuf : 1f)*PressSum() &&
                !isEnded && !isDestroyed)
            {
                isDownCheck = true;
                // Stops any rise tween from a reset or a new object so it cannot move the head
                // during the step.
                pressRect.DOKill();
                // This is a scaled-time wait, so a timeScale of 0 pauses the descent.
                yield return new WaitForSeconds(waitTimeFromSeconds);
                // The step is computed here but applied only at the end. The checks below use the
                // candidate y for contact and the current y for timing and StopPoint.
                Vector3 vec = pressRect.localPosition;
                vec.y -= downerStepY * MechanismSum();
                if (imageToStatus != null)
                {
                    // Contact occurs when this step would reach or pass the object's top.
                    if (vec.y - addSizeToVerticalOffset() <= imageToStatus.localPosition.y && !isEnded)
                    {
                        // Remaining steps to the lower limit times the wait per step. For example,
                        // head 180 minus offset 20 gives 160, the limit is 100, step 20 gives 3
                        // steps, and a wait of 0.1 gives 0.3 s. Re-issuing this every step keeps
                        // the needle reaching 0 at the limit.
                        float time = (pressRect.localPosition.y - addSizeToVerticalOffset()) - (startPosition.y - downerEndedPositionY*(ActualIH != null ? ActualIH.DestroyDebuf : 1f)*PressSum());
                        time /= downerStepY * MechanismSum();
                        time *= waitTimeFromSeconds;
                        arrow.DOKill();
                        filledImage.DOKill();
                        // While the scaler is inactive (the first contact step, or after
                        // destruction) and caBoom is set, the gauge is not tweened.
                        if (!ImageToScaler.gameObject.activeSelf && ActualIH != null && ActualIH.caBoom)
                        {
                            
                        }
                        else
                        {
                            arrow.DOLocalRotate(Vector3.zero, time, RotateMode.FastBeyond360);
                            filledImage.DOFillAmount(1f, time);
                        }
                        // The scaler is activated only further down, so the down sound starts on
                        // the second contact step. PlayNotPlaying keeps it from restarting each
                        // step.
                        if (ImageToScaler != null && ImageToScaler.gameObject.activeSelf)
                        {
                            SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Idle");
                            SoundController.Instance.PlayNotPlaying((ActualIH != null ? ActualIH.NumericSound : 100) + "Down");
                        }
                        
                        // The intact image is swapped for the shrinking one exactly once, on first
                        // contact.
                        if (imageToStatus.gameObject.activeSelf)
                        {
                            ImageToScaler.gameObject.SetActive(true);
                            imageToStatus.gameObject.SetActive(false);
                        }

                        // The image shrinks by the same distance the head moves, so it stays under
                        // the press.
                        Vector2 vecImage = ImageToScaler.sizeDelta;
                        vecImage.y -= downerStepY * MechanismSum();
                        ImageToScaler.sizeDelta = vecImage;

                        RectTransform DestRect = DestroyedObject.GetComponent<RectTransform>();
                        Vector2 vecD = DestRect.sizeDelta;
                        vecD.y -= downerStepY * MechanismSum();
                        DestRect.sizeDelta = vecD;

                        StepCount++;

                        scaleValue -= scaleStepY;

                        // For example, height 200, step 20 and destroyedScale.y 80 trigger
                        // destruction on the sixth step. Because the scaler is deactivated inside
                        // this block, gold is awarded only once per object.
                        if (ImageToScaler.sizeDelta.y <= ActualIH.destroyedScale.y
                            && ImageToScaler != null && ImageToScaler.gameObject.activeSelf)
                        {
                            ImageToScaler.gameObject.SetActive(false);
                            if (DestroyedObject != null)
                            {
                                DestroyedObject.SetActive(true);
                            }

                            if (DestroyedObject2 != null)
                            {
                                DestroyedObject2.SetActive(true);
                            }

                            SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Idle");
                            SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Down");
                            SoundController.Instance.Play((ActualIH != null ? ActualIH.NumericSound : 100) + "Finish");
                            SoundController.Instance.Play((ActualIH != null ? ActualIH.NumericSound : 100) + "Finish2");
                            // Gold is GOLD_VALUE times the sum of the four valuers, rounded to the
                            // nearest integer.
                            GlobalStats.GlobalObserver.GoldMoney += Mathf.RoundToInt(GOLD_VALUE*(GetMechanismValuer +
                                                                                        GetPlatformValuer +
                                                                                        GetPresslValuer +
                                                                                        GetMonometrValuer));

                        }
                        if (pressRect.localPosition.y - addSizeToVerticalOffset() <=
                            StopPoint.localPosition.y )
                        {
                            arrow.DOKill();
                            filledImage.DOKill();
                            isDestroyed = true;
                        }
                    }
                }

                // The step is applied whether or not the press is touching the object.
                pressRect.localPosition = vec;
            }
            else
            {
                // The crush result is read before the yield. The branch repeats once every two
                // frames while the press is held, and the stop calls inside the isEnded check run
                // only on the first pass.
                bool isDestroyLocal = ImageToScaler.sizeDelta.y <= ActualIH.destroyedScale.y;
                isDestroyed = true;
                SetedCoins = true;
                if (!isEnded)
                {
                    StopRotateMachine();
                    SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Idle");
                    SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Down");
                }

                isEnded = true;
                yield return new WaitForEndOfFrame();
                // The broken pieces appear only if the object was crushed enough; otherwise the
                // partly crushed image stays.
                if (isDestroyLocal)
                {
                    if (DestroyedObject != null)
                    {
                        DestroyedObject.SetActive(true);
                    }

                    if (DestroyedObject2 != null)
                    {
                        DestroyedObject2.SetActive(true);
                    }

                    if (ImageToScaler != null)
                    {
                        ImageToScaler.gameObject.SetActive(false);
                    }
                }

                yield return new WaitForEndOfFrame();
            }
        }
    }




    /// <summary>
    /// Subscribes the new-object handler: raise the press, fling the old pieces, then spawn the new
    /// prefab.
    /// </summary>
    public void InitializeObject()
    {
        GameController.Instance.InitNewObject += delegate(instans_handler value, int IVal)
        {

            if (isRepeat)
            {
                return;
            }
            // IVal becomes the gold multiplier for this object.
            GOLD_VALUE = IVal;

            SetedCoins = false;

            if (handObject != null)
            {
                handObject.SetActive(false);
            }
            isEnabled = false;
            if (arrow != null)
            {
                arrow.localEulerAngles = new Vector3(0f, 0f, 260f);
            }
            filledImage.fillAmount = 0f;
            float time = 0.0001f;
            // The destroyDebuf terms cancel, so time equals (y - startY) / -50. A head 100 below
            // start gives time 2 and a 1 s tween; a head at or above start clamps to 0.0001.
            if (pressRect.localPosition.y != startPosition.y)
            {
                float destroyDebuf = ActualIH != null ? ActualIH.DestroyDebuf : 1f;
                time = (pressRect.localPosition.y-downerEndedPositionY*destroyDebuf - (startPosition.y-downerEndedPositionY*destroyDebuf)) / (-50);
            }
               
            if (time <= 0)
            {
                time = 0.0001f;
            }
            // Stops descent, recording and any pending teardown. isRec keeps its value, so later
            // code checks it before resetting RecHandler.
            StopAllCoroutines();
            if (ActualIH != null)
            {
                SoundController.Instance.Play("press_start");
                SoundController.Instance.Play("press_loop" + MechanismIntLevel, true); 
            }
            StartRotateMachine();
            pressRect.DOLocalMoveY(startPosition.y, time / 2)
                .OnComplete(() =>
                {
                    StopRotateMachine();
                    SoundController.Instance.StopAllSrc();
                    isDown = false;
                    // Each active part is given simulated physics and an impulse of (150, 40)
                    // times its gravityScale.
                    if (ActualIH != null)
                    {
                        SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Idle");
                        SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Down");
                        SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Finish");
                        SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Finish2");
                        SoundController.Instance.Play("trash");
                        if (imageToStatus.gameObject.activeSelf)
                        {
                            float gravityScale =
                            imageToStatus.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                            imageToStatus.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                            imageToStatus.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150f * gravityScale, 40f * gravityScale), ForceMode2D.Impulse);
                        }
                        if (ImageToScaler.gameObject.activeSelf)
                        {
                            float gravityScale =
                            ImageToScaler.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                            ImageToScaler.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                            ImageToScaler.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150f * gravityScale, 40f * gravityScale), ForceMode2D.Impulse);
                        }
                        if (DestroyedObject.activeSelf)
                        {
                            float gravityScale =
                            DestroyedObject.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                            DestroyedObject.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                            // Child bodies each get the impulse, and the root body gets its own
                            // impulse afterwards.
                            foreach (var t in DestroyedObject.GetComponentsInChildren<Rigidbody2D>()
                                .Where(t => t != null && t.gameObject != DestroyedObject))
                            {
                                t.AddForce(new Vector2(150f * gravityScale, 40f * gravityScale), ForceMode2D.Impulse);
                            }
                            // Ends recording 0.2 s after the fling starts.
                            StartCoroutine(coroStop());

                            DestroyedObject.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150f * gravityScale, 40f * gravityScale), ForceMode2D.Impulse);
                        }
                        if (DestroyedObject2.activeSelf)
                        {
                            float gravityScale =
                            DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                            DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                            foreach (var t in DestroyedObject2.GetComponentsInChildren<Rigidbody2D>()
                                .Where(t => t != null && t.gameObject != DestroyedObject2))
                            {
                                t.AddForce(new Vector2(150f * gravityScale, 40f * gravityScale), ForceMode2D.Impulse);
                            }
                            StartCoroutine(coroStop());

                            DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150f * gravityScale, 40f * gravityScale), ForceMode2D.Impulse);
                        }
                        // After 0.4 s the old pieces are destroyed and the next prefab is spawned.
                        StartCoroutine(coroInstance(value));
                        
                    }
                    else
                    {
                        
                        // First spawn: there are no old pieces, so the new object is set up
                        // immediately.
                        GameObject spawned = Instantiate(value.gameObject, noda_des_obj);
                        spawned.GetComponent<RectTransform>().localPosition = create_point.localPosition;
                        if (isRec)
                        {
                            if (coroRec != null)
                            {
                                StopCoroutine(coroRec);
                            }
                            isRec = false;
                            RecHandler.Reinitialize();
                        }
                        RecHandler.Reinitialize();
                        instans_handler localIH = spawned.GetComponent<instans_handler>();
                        imageToStatus = localIH.statical;
                        ImageToScaler = localIH.destroying;
                        scaleValue = ImageToScaler.transform.localScale.x;
                        DestroyedObject = localIH.destroyed.gameObject;
                        DestroyedObject2 = localIH.destoyed2.gameObject;
                        ActualIH = localIH;
                        SoundController.Instance.Play((ActualIH != null ? ActualIH.NumericSound : 100) + "Idle");
                        // The pieces are moved out of the instance root, so teardown must destroy
                        // each one separately.
                        imageToStatus.SetParent(noda_des_obj);
                        ImageToScaler.SetParent(noda_des_obj);
                        DestroyedObject.GetComponent<RectTransform>().SetParent(noda_des_obj);
                        DestroyedObject2.GetComponent<RectTransform>().SetParent(noda_des_obj);
                        isEnded = false;
                        // DestroyStarted reaches Start's handler, which sets isEnabled back to
                        // true.
                        GameController.Instance.eventHandl(EventsName.DestroyStarted);
                        isDestroyed = false;
                    }
                    
                });
        };
    }

    IEnumerator coroStop()
    {
        yield return new WaitForSeconds(0.2f);
        if (coroRec != null)
        {
            isRec = false;
            StopCoroutine(coroRec);
        }
    }

    /// <summary>
    /// Tears down the current object piece by piece, then spawns and wires up the given prefab in
    /// the same way as the first-spawn path.
    /// </summary>
    IEnumerator coroInstance(instans_handler value)
    {
        
        yield return new WaitForSeconds(0.4f);
        if (isRec)
        {
            if (coroRec != null)
            {
                StopCoroutine(coroRec);
            }
            isRec = false;
            RecHandler.Reinitialize();
        }
        if (ActualIH != null)
        {
            if (ActualIH.gameObject != null)
            {
                Destroy(ActualIH.gameObject);
            }
                if (imageToStatus != null)
                {
                    if (imageToStatus.gameObject != null)
                    {
                        Destroy(imageToStatus.gameObject);
                    }
                }
                if (ImageToScaler != null)
                {
                    if (ImageToScaler.gameObject != null)
                    {
                        Destroy(ImageToScaler.gameObject);
                    }
                }
                if (DestroyedObject != null)
                {
                    Destroy(DestroyedObject);
                }
                if (DestroyedObject2 != null)
                {
                    Destroy(DestroyedObject2);
                }
            
        }
        // Cleared before spawning so no handler sees the old instance once its objects are
        // destroyed.
        ActualIH = null;
        RecHandler.Reinitialize();
        GameObject spawned = Instantiate(value.gameObject, noda_des_obj);
        spawned.GetComponent<RectTransform>().localPosition = create_point.localPosition;
        instans_handler localIH = spawned.GetComponent<instans_handler>();
        imageToStatus = localIH.statical;
        ImageToScaler = localIH.destroying;
        scaleValue = ImageToScaler.transform.localScale.x;
        DestroyedObject = localIH.destroyed.gameObject;
        DestroyedObject2 = localIH.destoyed2.gameObject;
        ActualIH = localIH;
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
    /// Subscribes the reset handler, which raises and clears the press without spawning a new
    /// object.
    /// </summary>
    public void ResetEvent()
    {
        GameController.Instance.Reset += delegate ()
        {
            if (ActualIH == null)
            {
                return;
            }
            if (isRepeat)
            {
                return;
            }
            handObject.SetActive(false);
            isEnabled = false;

            arrow.localEulerAngles = new Vector3(0f, 0f, 260f);
            filledImage.fillAmount = 0f;
            float time = 0.0001f;
            if (pressRect.localPosition.y != startPosition.y)
            {
                float destroyDebuf = ActualIH != null ? ActualIH.DestroyDebuf : 1f;
                time = (pressRect.localPosition.y-downerEndedPositionY*destroyDebuf - (startPosition.y-downerEndedPositionY*destroyDebuf)) / (-50);
            }

            // Setting both flags keeps IDwon and CoroDown from acting until a new object clears
            // them.
            isEnded = true;
            isDestroyed = true;
            if (time <= 0)
            {
                time = 0.0001f;
            }
            // Afterwards ActualIH is null, so further resets do nothing until the next spawn.
            StopAllCoroutines();
            StartRotateMachine();
            SoundController.Instance.Play("press_start");
            SoundController.Instance.Play("press_loop" + MechanismIntLevel, true);
            pressRect.DOLocalMoveY(startPosition.y, time / 2)
                .OnComplete(() =>
                {
                    StopRotateMachine();
                    SoundController.Instance.StopAllSrc();
                    SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Idle");
                    SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Down");
                    SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Finish");
                    SoundController.Instance.Stop((ActualIH != null ? ActualIH.NumericSound : 100) + "Finish2");
                    SoundController.Instance.Play("trash");
                    isDown = false;
                    if (ActualIH != null)
                    {
                        if (imageToStatus.gameObject.activeSelf)
                        {
                            float gravityScale =
                            imageToStatus.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                            imageToStatus.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                            imageToStatus.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150f * gravityScale, 40f * gravityScale), ForceMode2D.Impulse);
                        }
                        if (ImageToScaler.gameObject.activeSelf)
                        {
                            float gravityScale =
                            ImageToScaler.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                            ImageToScaler.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                            ImageToScaler.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150f * gravityScale, 40f * gravityScale), ForceMode2D.Impulse);
                        }
                        if (DestroyedObject.activeSelf)
                        {
                            float gravityScale =
                            DestroyedObject.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                            DestroyedObject.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                            foreach (var t in DestroyedObject.GetComponentsInChildren<Rigidbody2D>()
                                .Where(t => t != null && t.gameObject != DestroyedObject))
                            {
                                t.AddForce(new Vector2(150f * gravityScale, 40f * gravityScale), ForceMode2D.Impulse);
                            }

                            DestroyedObject.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150f * gravityScale, 40f * gravityScale), ForceMode2D.Impulse);
                        }
                        if (DestroyedObject2.activeSelf)
                        {
                            float gravityScale =
                            DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                            DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                            foreach (var t in DestroyedObject2.GetComponentsInChildren<Rigidbody2D>()
                                .Where(t => t != null && t.gameObject != DestroyedObject2))
                            {
                                t.AddForce(new Vector2(150f * gravityScale, 40f * gravityScale), ForceMode2D.Impulse);
                            }

                            DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150f * gravityScale, 40f * gravityScale), ForceMode2D.Impulse);
                        }
                        StartCoroutine(coroDestroy());

                    }
                });
        }  ;
    }
    
    /// <summary>
    /// The same teardown as coroInstance, but with no spawn. isEnabled stays false, so the press
    /// stays idle.
    /// </summary>
    IEnumerator coroDestroy()
    {
        yield return new WaitForSeconds(0.4f);
        if (isRec)
        {
            if (coroRec != null)
            {
                StopCoroutine(coroRec);
            }
            isRec = false;
            RecHandler.Reinitialize();
        }
        if (ActualIH != null)
        {
            if (ActualIH.gameObject != null)
            {
                Destroy(ActualIH.gameObject);
            }
            if (imageToStatus != null)
            {
                if (imageToStatus.gameObject != null)
                {
                    Destroy(imageToStatus.gameObject);
                }
            }
            if (ImageToScaler != null)
            {
                if (ImageToScaler.gameObject != null)
                {
                    Destroy(ImageToScaler.gameObject);
                }
            }
            if (DestroyedObject != null)
            {
                Destroy(DestroyedObject);
            }
            if (DestroyedObject2 != null)
            {
                Destroy(DestroyedObject2);
            }
        }
        ActualIH = null;
        RecHandler.Reinitialize();

    }


}
