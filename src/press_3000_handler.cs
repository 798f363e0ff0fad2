/*
 * Drives a two-plate press in a Unity UI scene. While the player holds the button, CoroDown steps
 * one plate along +x and the other along −x each tick, squeezes the current object, swaps its
 * intact, shrinking and broken visuals, and pays gold once it is crushed. coroRecFrame captures
 * each frame of a press into RecHandler, and coroRepeat plays those frames back newest-first with
 * Time.timeScale at 0. GameController events drive the rest: InitNewObject and Reset tween the
 * plates home, fling the object's parts with impulses, then replace or remove the instance, and
 * DestroyStarted enables input. The flags isRec, isRepeat, isClear, isEnded and isDestroyed are
 * shared across these coroutines and callbacks and gate what each may do.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DG;
using UnityEngine.EventSystems;

public class press_3000_handler : DoublePressBuster
{
    [Header("END MAIN UPDATE PARAMS")]


    [Header("")]
    [Header("")]
    [Header("PRESS PHISICS PARAMS")]


    [Header("THIS is a press parametrs")]
    public Button pressDown;
    public bool isStarted;
    /// <summary>
    /// Set once CoroDown leaves its stepping range or Reset runs. While true, IDwon ignores
    /// presses. It is cleared only when a new object is spawned or a replay finishes.
    /// </summary>
    public bool isEnded;
    /// <summary>
    /// The plate whose x is tested against the travel limit, the object's edge and StopPoint. It
    /// advances by downerStepX × MechanismSum() per step.
    /// </summary>
    public RectTransform pressRect;
    /// <summary>
    /// Moves by the same amount as pressRect in the opposite x direction, but takes part in no
    /// checks.
    /// </summary>
    public RectTransform pressRect2;
    /// <summary>
    /// Intact look of the current object, taken from the spawned instance's statical part. Its left
    /// edge, x − width/2, is where contact begins.
    /// </summary>
    public RectTransform imageToStatus;
    /// <summary>
    /// Crushed look (the destroying part). It is shown on first contact and narrowed every step
    /// until its width reaches ActualIH.destroyedScale.x.
    /// </summary>
    public RectTransform ImageToScaler;
    public RectTransform arrow;
    public Image filledImage;
    public GameObject DestroyedObject;
    public GameObject DestroyedObject2;
    /// <summary>
    /// Scaled by a debuff factor from ActualIH and by PressSum(), it sets how far from
    /// startPosition.x the plate's limit lies.
    /// </summary>
    public float downerEndedPositionX;
    public float downerStepX;
    public float scaleStepY;
    public float angleStep;
    /// <summary>
    /// Seconds between two steps. WaitForSeconds runs on scaled time, so steps pause while
    /// Time.timeScale is 0.
    /// </summary>
    public float waitTimeFromSeconds;
    public bool isDown;
    float actualTime;
    public float FILED_BUFF_MAXIMIZTION = 0.02f;
    Quaternion richagQuat;
    /// <summary>
    /// Captured in Start before anything moves. The return tweens aim at these x values, and the
    /// travel limit is measured from startPosition.x.
    /// </summary>
    public Vector2 startPosition;
    public Vector2 startPosition2;
    public Quaternion arrowSP;
    /// <summary>
    /// Stays false until the DestroyStarted subscription in Start sets it. IDwon does nothing
    /// before that, and nothing here sets it back.
    /// </summary>
    private bool isEnabled;
    public instans_handler StartIC;
    /// <summary>
    /// Holds the recorded frames. coroRecFrame adds one per frame, and Reinitialize is called after
    /// each replay and whenever the object is replaced or removed.
    /// </summary>
    public RecordHandler RecHandler = new RecordHandler();
    /// <summary>
    /// True while coroRecFrame loops. Every place that stops coroRec also clears it, so the next
    /// press can start a fresh recorder.
    /// </summary>
    public bool isRec;
    /// <summary>
    /// True only during a replay. It blocks presses, the InitNewObject and Reset handlers, and a
    /// second replay.
    /// </summary>
    bool isRepeat;
    public Coroutine coroRec;
    Coroutine coroDownVar;
    /// <summary>
    /// Once true, CoroDown stops stepping and coroRecFrame ends after one more frame. It is also
    /// passed to ApplyFrame during replay.
    /// </summary>
    public bool isDestroyed;
    /// <summary>
    /// Counts the steps in which the plate touched and narrowed the object.
    /// </summary>
    public int StepCount;
    public bool SetedCoins;
    /// <summary>
    /// When the plate front, x + addSizeToHorizontalOffset(), reaches this x, the press is marked
    /// destroyed and the gauge tweens are killed.
    /// </summary>
    public RectTransform StopPoint;
    [Header("instantiater")]
    public RectTransform noda_des_obj;
    [Header("instantiater")]
    public RectTransform create_point;
    public GameObject buttonStartNode;
    float scaleValue = 1f;
    /// <summary>
    /// The current object's handler, or null after Reset's cleanup. Sound names, debuff factors,
    /// destroyedScale and caBoom are read from it.
    /// </summary>
    public instans_handler ActualIH;
    /// <summary>
    /// Set as soon as CoroDown enters its stepping branch. IUp plays the end sound only if it is
    /// set, so a release before any travel stays silent.
    /// </summary>
    bool isDownCheck;
    /// <summary>
    /// True from the start of an InitNewObject or Reset handler until a new object is in place. It
    /// ends recording at once and makes coroRepeat return.
    /// </summary>
    public bool isClear;

    /// <summary>
    /// Each frame it rebuilds one list in a fixed order: status image, both plates, every
    /// mechanismObjects entry, arrow, fill image, scaler and both destroyed objects. That list goes
    /// to RecHandler.InitializeStep together with DestroyedObject2. Because the list is rebuilt
    /// every frame, it follows whatever objects the fields point at now.
    /// </summary>
    IEnumerator coroRecFrame() {

        this.isRec = true;
        while (this.isRec) {
            List<RectTransform> rtList = new List<RectTransform>();
            rtList.Add(this.imageToStatus);
            rtList.Add(this.pressRect);
            rtList.Add(this.pressRect2);
            foreach (RectTransform c in mechanismObjects) {
                rtList.Add(c);
            }
            rtList.Add(this.arrow);
            rtList.Add(this.filledImage.GetComponent<RectTransform>());
            rtList.Add(this.ImageToScaler);
            rtList.Add(this.DestroyedObject.GetComponent<RectTransform>());
            rtList.Add(this.DestroyedObject2.GetComponent<RectTransform>());
            this.RecHandler.InitializeStep(rtList, this.DestroyedObject2);
            // The destroyed frame is still recorded. The loop then ends after this frame's yield,
            // so the crushed state is the last frame stored.
            if (this.isDestroyed) {
                this.isRec = false;
            }
            // Exits without yielding, so the snapshot taken just above is the final one.
            if (this.isClear)
            {
                this.isRec = false;
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Freezing scaled time pauses CoroDown's WaitForSeconds, so the plates cannot advance during
    /// replay. coroRepeat waits on WaitForEndOfFrame, which still fires at timeScale 0. Each return
    /// path of coroRepeat sets timeScale back to 1.
    /// </summary>
    public void StartRepeat() {
        Time.timeScale = 0f;
        this.StartCoroutine(this.coroRepeat());
    }

    public IEnumerator coroRepeat() {

        // Recording is stopped first; otherwise coroRecFrame would keep appending frames while
        // they are being applied.
        if (this.isRec) {
            this.isRec = false;
            this.StopCoroutine(this.coroRec);
        }
        // Each early return restores timeScale, because StartRepeat already set it to 0.
        if (this.ActualIH == null)
        {
            Time.timeScale = 1f;
            yield break;
        }
        if (this.isRepeat) {
            Time.timeScale = 1f;
            yield break;
        }
        if (this.isClear)
        {
            Time.timeScale = 1f;
            yield break;
        }
        this.isRepeat = true;
        // Walks from the newest frame down to index 0, the state when recording began. A frame
        // is only waited on when ApplyFrame asks for it.
        for (int i = this.RecHandler.FrameCount - 1; i >= 0; i--) {
            bool needFrame = this.RecHandler.ApplyFrame(i, this.isDestroyed);
            if (needFrame)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        // The object's idle sound restarts. Since ActualIH was checked above, its NumericSound
        // always names the sound here.
        SoundController.Instance.Play((this.ActualIH != null ? this.ActualIH.NumericSound : 100).ToString() + "Idle", false);
        // The recorder is restarted and isEnded/isDestroyed are cleared, so the rewound object can
        // be pressed again and a new recording begins.
        this.RecHandler.Reinitialize();
        Time.timeScale = 1f;
        this.isEnded = false;
        this.isDestroyed = false;
        this.isRepeat = false;
        yield return new WaitForEndOfFrame();
    }

	void Start() {
        this.startPosition = this.pressRect.localPosition;
        this.startPosition2 = this.pressRect2.localPosition;
        this.arrowSP = this.arrow.localRotation;
        this.InitializeObject();
        this.ResetEvent();
        // A back-revisualization request starts a replay only when an object exists and no replay
        // is running.
        GameController.Instance.BackRevisualizationEvent += () => {
            if (this.ActualIH != null && !this.isRepeat)
            {
                this.StartRepeat();
            }
        };
        GameController.Instance.DestroyStarted += () => {
            this.isEnabled = true;
        };
        GameController.Instance.InitObject(this.StartIC, 10);
    }


    /// <summary>
    /// Press handler. It is ignored before enabling, after the press has ended, and during a
    /// replay. Otherwise it starts the machine, starts recording unless already recording, starts
    /// the sounds, and launches the step loop.
    /// </summary>
    public void IDwon() {
        if (!this.isEnabled) {
            return;
        }
        if (isEnded || isRepeat)
        {
            return;
        }
        this.StartRotateMachine();
        if (!this.isRec)
        {
            this.coroRec = this.StartCoroutine(this.coroRecFrame());
        }
        SoundController.Instance.Play("press_start", false);
        SoundController.Instance.Play("press_loop" + MechanismIntLevel, true);
        isDown = true;
        float time = 0f;
        if (this.imageToStatus != null)
        {
            // The gauge tween runs only while the object's centre is still ahead of the plate
            // front.
            if (this.imageToStatus.localPosition.x > pressRect.localPosition.x + this.addSizeToHorizontalOffset()) {
                // Estimates seconds until first contact: the gap between the plate front and the
                // object's left edge, divided by the step size, times the wait per step. For
                // example, a front at −400 and an edge at −100 give 400 − 100 = 300. With
                // downerStepX 10, MechanismSum() 1 and a 0.05 s wait, that is 30 steps, or 1.5 s,
                // over which the arrow turns to 200° and the fill reaches 0.1.
                time = Mathf.Abs(this.pressRect.localPosition.x + this.addSizeToHorizontalOffset()) - Mathf.Abs(this.imageToStatus.localPosition.x - this.imageToStatus.rect.width / 2f);
                time /= this.downerStepX * MechanismSum();
                time *= this.waitTimeFromSeconds;
                this.arrow.DOLocalRotate(new Vector3(0f, 0f, 200f), time);
                this.filledImage.DOFillAmount(0.1f, time);
            }
        }
        // Kept so IUp can stop this loop.
        coroDownVar = this.StartCoroutine(CoroDown());
    }
    /// <summary>
    /// Release stops stepping and recording and kills the gauge tweens, leaving the arrow and fill
    /// wherever they are.
    /// </summary>
    public void IUp()
    {
        this.isDown = false;
        if (this.coroDownVar != null)
        {
            this.StopCoroutine(this.coroDownVar);
        }
        if (this.coroRec != null)
        {
            this.isRec = false;
            this.StopCoroutine(this.coroRec);
        }
        this.StopRotateMachine();
        this.scaleValue = 1f;
        this.filledImage.DOKill();
        this.arrow.DOKill();
        if (!this.isDownCheck)
        {
            return;
        }
        this.isDownCheck = false;
        
        SoundController.Instance.StopAllSrc();
        SoundController.Instance.Play("press_end", false);
    }
    /// <summary>
    /// Each pass either takes one step or, once the plate is out of range or the press has ended or
    /// been destroyed, marks the press ended. After that it idles two frames per pass until the
    /// button is released.
    /// </summary>
    private IEnumerator CoroDown()
    {
        while (this.isDown)
        {
            // Stepping continues while the plate x is below startPosition.x − downerEndedPositionX
            // × DestroyDebuf3 × PressSum(). With start 0, downerEndedPositionX −300 and both
            // factors 1, the limit is 300.
            if (this.pressRect.localPosition.x < this.startPosition.x - this.downerEndedPositionX * (this.ActualIH != null ? this.ActualIH.DestroyDebuf3 : 1f) * this.PressSum() && !this.isEnded && !this.isDestroyed) {
                this.isDownCheck = true;
                // The wait comes before the move. The first movement happens one wait after
                // pressing, and a release during the wait cancels that step.
                yield return new WaitForSeconds(this.waitTimeFromSeconds);
                // The new plate position goes into vec but is written to pressRect only at the end
                // of the pass. The contact test uses vec, while the StopPoint test uses the old
                // position.
                Vector3 vec = this.pressRect.localPosition;
                vec.x += this.downerStepX * this.MechanismSum();
                Vector3 vec2 = this.pressRect2.localPosition;
                vec2.x -= this.downerStepX * this.MechanismSum();
                this.pressRect2.localPosition = vec2;
                if (this.imageToStatus != null) {
                    // Contact starts when the new plate front reaches the intact image's left
                    // edge. From then on, every step narrows the object.
                    if (vec.x + this.addSizeToHorizontalOffset() >= this.imageToStatus.localPosition.x - this.imageToStatus.rect.width/2f && !this.isEnded)
                    {
                        // Remaining seconds to the limit, this time measured with DestroyDebuf:
                        // (limit − (plate x − offset)) / step × wait. With a limit of 300, plate x
                        // 100 and offset 20, 220 units at 10 per step and 0.05 s gives 1.1 s.
                        float time = this.startPosition.x - this.downerEndedPositionX * (this.ActualIH != null ? this.ActualIH.DestroyDebuf : 1f) * this.PressSum() - (this.pressRect.localPosition.x - this.addSizeToHorizontalOffset());
                        time /= this.downerStepX * this.MechanismSum();
                        time *= this.waitTimeFromSeconds;
                        this.arrow.DOKill();
                        this.filledImage.DOKill();
                        // On first contact, with caBoom set and the scaler still hidden, no new
                        // gauge tween starts. The old tweens were just killed, so the gauge holds
                        // its place for this step.
                        if (!this.ImageToScaler.gameObject.activeSelf && this.ActualIH != null && this.ActualIH.caBoom)
                        {
                            
                        }else
                        {
                            this.arrow.DOLocalRotate(Vector3.zero, time, RotateMode.FastBeyond360);
                            this.filledImage.DOFillAmount(1f, time);
                        }
                        // An active scaler means contact began on an earlier step, so the idle
                        // sound gives way to the Down sound.
                        if (this.ImageToScaler != null && this.ImageToScaler.gameObject.activeSelf)
                        {
                            SoundController.Instance.Stop((this.ActualIH != null ? this.ActualIH.NumericSound : 100).ToString() + "Idle");
                            SoundController.Instance.PlayNotPlaying((this.ActualIH != null ? this.ActualIH.NumericSound : 100).ToString() + "Down", false);
                        }
                        // First contact only: the intact image is swapped for the scaler.
                        if (this.imageToStatus.gameObject.activeSelf) {
                            this.ImageToScaler.gameObject.SetActive(true);
                            this.imageToStatus.gameObject.SetActive(false);
                        }
                        // Width shrinks by twice the step, one per plate. For example, 200 − 10 ×
                        // 1 × 2 = 180. DestroyedObject is narrowed by the same amount.
                        Vector2 sd = this.ImageToScaler.sizeDelta;
                        sd.x -= this.downerStepX * this.MechanismSum() * 2f;
                        this.ImageToScaler.sizeDelta = sd;
                        RectTransform destroyedRect = this.DestroyedObject.GetComponent<RectTransform>();
                        Vector2 desSize = destroyedRect.sizeDelta;
                        desSize.x -= this.downerStepX * this.MechanismSum() * 2f;
                        destroyedRect.sizeDelta = desSize;
                        this.StepCount++;
                    }
                }
                // The crush is complete once the scaler width reaches destroyedScale.x.
                // Deactivating the scaler stops this branch from firing again. Gold is GOLD_VALUE
                // times the sum of four valuers, rounded; for example, 10 × 1.34 = 13.4 becomes
                // 13.
                if (this.ImageToScaler.sizeDelta.x <= this.ActualIH.destroyedScale.x && this.ImageToScaler != null && this.ImageToScaler.gameObject.activeSelf) {
                    this.ImageToScaler.gameObject.SetActive(false);
                    if(this.DestroyedObject != null)
                    {
                        this.DestroyedObject.SetActive(true);
                    }
                    if (this.DestroyedObject2 != null)
                    {
                        this.DestroyedObject2.SetActive(true);
                    }
                    SoundController.Instance.Stop((this.ActualIH != null ? this.ActualIH.NumericSound : 100).ToString() + "Idle");
                    SoundController.Instance.Stop((this.ActualIH != null ? this.ActualIH.NumericSound : 100).ToString() + "Down");
                    SoundController.Instance.Play((this.ActualIH != null ? this.ActualIH.NumericSound : 100).ToString() + "Finish", false);
                    SoundController.Instance.Play((this.ActualIH != null ? this.ActualIH.NumericSound : 100).ToString() + "Finish2", false);
                    GlobalStats.GlobalObserver.GoldMoney += Mathf.RoundToInt(GOLD_VALUE * (this.GetMechanismValuer + this.GetPlatformValuer + this.GetPresslValuer + this.GetMonometrValuer));
                }
                // Reaching StopPoint ends further stepping, because isDestroyed is checked at the
                // top of the loop.
                if(this.pressRect.localPosition.x + addSizeToHorizontalOffset() >= this.StopPoint.localPosition.x)
                {
                    this.arrow.DOKill();
                    this.filledImage.DOKill();
                    isDestroyed = true;
                }
                this.pressRect.localPosition = vec;
                
            }
            else
            {
                bool isDestroyLocal = (this.ImageToScaler.sizeDelta.x <= this.ActualIH.destroyedScale.x);
                this.isDestroyed = true;
                // Only the first pass out of range stops the machine and the object's sounds;
                // later passes find isEnded already set.
                if (!this.isEnded)
                {
                    this.StopRotateMachine();
                    SoundController.Instance.Stop((this.ActualIH != null ? this.ActualIH.NumericSound : 100).ToString() + "Idle");
                    SoundController.Instance.Stop((this.ActualIH != null ? this.ActualIH.NumericSound : 100).ToString() + "Down");
                    if (isDestroyLocal) {
                    }
                }
                this.isEnded = true;
                // Two frame yields keep this branch from spinning within one frame until release
                // or StopAllCoroutines.
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();

            }
        }
    }

    public void InitializeObject() {
        
        // Each event brings the prefab to spawn and the gold value for crushing it.
        GameController.Instance.InitNewObject += (instans_handler value, int IVal) => {
            if (this.isRepeat)
            {
                return;
            }
            if (this.arrow != null){
                // Gauge reset: the arrow to 260° and the fill to 0.
                this.arrow.localEulerAngles = new Vector3(0f, 0f, 260f);
            }
            this.filledImage.fillAmount = 0f;
            this.SetedCoins = false;
            this.GOLD_VALUE = IVal;
            float time = 0.0001f;
            float time2 = 0.0001f;
            // The return times are only computed when the plate's x differs from its start x.
            // Otherwise both stay at 0.0001.
            if (this.pressRect.localPosition.x != this.startPosition.x) {
                float destroyDebuf3 = (this.ActualIH != null ? this.ActualIH.DestroyDebuf3 : 1f);
                // The debuff terms cancel, so time = (plate x − start x) / 50, and the tween uses
                // half of it, giving 100 units per second. A plate 200 right of start gets 4, so a
                // 2 s tween. A plate at or left of start ends up with 0.0001.
                time = (this.pressRect.localPosition.x - (this.downerEndedPositionX * destroyDebuf3) - (this.startPosition.x - (this.downerEndedPositionX * destroyDebuf3))) / 50f;
                time2 = (this.pressRect2.localPosition.x - (this.downerEndedPositionX * destroyDebuf3) - (this.startPosition2.x - (this.downerEndedPositionX * destroyDebuf3))) / 50f;
            }
            // Set before StopAllCoroutines, which also kills CoroDown, any recorder and any
            // pending coroInstance or coroDestroy on this component.
            this.isClear = true;
            if (time <= 0f) {
                time = 0.0001f;
            }
            if (time2 <= 0f)
            {
                time2 = 0.0001f;
            }
            this.StopAllCoroutines();
            if (this.ActualIH != null)
            {
                SoundController.Instance.Play("press_start", false);
                SoundController.Instance.Play("press_loop" + MechanismIntLevel, true);
            }
            this.pressRect2.DOLocalMoveX(this.startPosition2.x, time2/2f);
            // Only the pressRect tween's completion drives what follows; pressRect2 may still be
            // moving if its time differs.
            this.pressRect.DOLocalMoveX(startPosition.x, time/2f).OnComplete(delegate
            {
                SoundController.Instance.StopAllSrc();
                this.isDown = false;
                if (this.ActualIH != null)
                {
                    SoundController.Instance.Stop((this.ActualIH != null ? this.ActualIH.NumericSound : 100).ToString() + "Idle");
                    SoundController.Instance.Stop((this.ActualIH != null ? this.ActualIH.NumericSound : 100).ToString() + "Down");
                    SoundController.Instance.Stop((this.ActualIH != null ? this.ActualIH.NumericSound : 100).ToString() + "Finish");
                    SoundController.Instance.Stop((this.ActualIH != null ? this.ActualIH.NumericSound : 100).ToString() + "Finish2");
                    SoundController.Instance.Play("trash", false);
                    // Each visible part gets physics turned on and an impulse scaled by its
                    // gravity scale: (gs × 150, gs × 40). For example, gs 2 gives (300, 80).
                    if (this.imageToStatus.gameObject.activeSelf)
                    {
                        float lImageGS = this.imageToStatus.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                        this.imageToStatus.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                        this.imageToStatus.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(lImageGS * 150f, lImageGS * 40f), ForceMode2D.Impulse);
                    }
                    if (this.ImageToScaler.gameObject.activeSelf)
                    {
                        float lScaleGS = this.ImageToScaler.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                        this.ImageToScaler.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                        this.ImageToScaler.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(lScaleGS * 150f, lScaleGS * 40f), ForceMode2D.Impulse);
                    }
                    if (this.DestroyedObject.activeSelf)
                    {
                        float lDesGS = this.DestroyedObject.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                        this.DestroyedObject.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                        // Every child rigidbody except the root gets the same impulse, then the
                        // root itself.
                        foreach (Rigidbody2D rigidbody2d in from t in this.DestroyedObject.GetComponentsInChildren<Rigidbody2D>()
                                                            where t != null && t.gameObject != this.DestroyedObject
                                                            select t)
                        {
                            rigidbody2d.AddForce(new Vector2(lDesGS * 150f, lDesGS * 40f), ForceMode2D.Impulse); 
                        }
                        // Recording stops 0.2 s into the throw.
                        this.StartCoroutine(this.coroStop());
                        this.DestroyedObject.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(lDesGS * 150f, lDesGS * 40f), ForceMode2D.Impulse);
                    }
                    if (this.DestroyedObject2.activeSelf)
                    {
                        float lDes2GS = this.DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                        this.DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                        foreach (Rigidbody2D rigidbody2d in from t in this.DestroyedObject2.GetComponentsInChildren<Rigidbody2D>()
                                                            where t != null && t.gameObject != this.DestroyedObject2
                                                            select t)
                        {
                            rigidbody2d.AddForce(new Vector2(lDes2GS * 150f, lDes2GS * 40f), ForceMode2D.Impulse);
                        }
                        this.StartCoroutine(this.coroStop());
                        this.DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(lDes2GS * 150f, lDes2GS * 40f), ForceMode2D.Impulse);
                    }
                    // The old object is replaced only after the 0.4 s delay in coroInstance.
                    this.StartCoroutine(this.coroInstance(value));
                }
                else
                {
                    // With no current object, the new one is spawned at once, with the same setup
                    // as coroInstance but no delay or removal.
                    GameObject gOb = Instantiate(value.gameObject, this.noda_des_obj);
                    gOb.GetComponent<RectTransform>().localPosition = this.create_point.localPosition;
                    if (isRec)
                    {
                        if (this.coroRec != null)
                        {
                            this.StopCoroutine(this.coroRec);
                        }
                        this.isRec = false;
                        this.RecHandler.Reinitialize();
                    }
                    this.isClear = false;
                    this.RecHandler.Reinitialize();
                    instans_handler localIH = gOb.GetComponent<instans_handler>();
                    // The four parts are reparented under noda_des_obj, so each moves on its own
                    // and must be destroyed separately. SetParent keeps world positions by
                    // default.
                    this.imageToStatus = localIH.statical;
                    this.ImageToScaler = localIH.destroying;
                    this.DestroyedObject = localIH.destroyed.gameObject;
                    this.DestroyedObject2 = localIH.destoyed2.gameObject;
                    this.ActualIH = localIH;
                    SoundController.Instance.Play((this.ActualIH != null ? this.ActualIH.NumericSound : 100).ToString() + "Idle", false);
                    this.imageToStatus.SetParent(noda_des_obj);
                    this.ImageToScaler.SetParent(noda_des_obj);
                    this.DestroyedObject.GetComponent<RectTransform>().SetParent(noda_des_obj);
                    this.DestroyedObject2.GetComponent<RectTransform>().SetParent(noda_des_obj);
                    this.isEnded = false;
                    // isEnabled becomes true through the DestroyStarted subscription made in
                    // Start.
                    GameController.Instance.eventHandl(EventsName.DestroyStarted);
                    this.isDestroyed = false;
                }
            });
        };
    }

    /// <summary>
    /// Ends recording 0.2 s of scaled time after a throw starts.
    /// </summary>
    private IEnumerator coroStop()
    {
        yield return new WaitForSeconds(0.2f);
        if (this.coroRec != null) {
            this.isRec = false;
            this.StopCoroutine(coroRec);
        }
    }
    /// <summary>
    /// Waits 0.4 s of scaled time so the thrown pieces can fly. It then ends recording, destroys
    /// the old root and its four reparented parts one by one, and spawns and wires up the new
    /// instance.
    /// </summary>
    private IEnumerator coroInstance(instans_handler value)
    {
        yield return new WaitForSeconds(0.4f);
        if (isRec)
        {
            if (this.coroRec != null)
            {
                this.StopCoroutine(this.coroRec);
            }
            this.isRec = false;
            this.RecHandler.Reinitialize();
        }
        // Cleared before spawning so recording and replay work for the new object.
        this.isClear = false;
        if (this.ActualIH != null)
        {
            
            if (this.ActualIH.gameObject != null)
            {
                Destroy(this.ActualIH.gameObject);
            }
            if(this.imageToStatus != null && this.imageToStatus.gameObject != null)
            {
                Destroy(this.imageToStatus.gameObject);
            }
            if (this.ImageToScaler != null && this.ImageToScaler.gameObject != null)
            {
                Destroy(this.ImageToScaler.gameObject);
            }
            if (this.DestroyedObject != null)
            {
                Destroy(this.DestroyedObject);
            }
            if (this.DestroyedObject2 != null)
            {
                Destroy(this.DestroyedObject2);
            }
            
        }
        this.ActualIH = null;
        this.RecHandler.Reinitialize();
        GameObject gOb = Instantiate(value.gameObject, this.noda_des_obj);
        gOb.GetComponent<RectTransform>().localPosition = this.create_point.localPosition;
        instans_handler localIH = gOb.GetComponent<instans_handler>();
        this.imageToStatus = localIH.statical;
        this.ImageToScaler = localIH.destroying;
        this.DestroyedObject = localIH.destroyed.gameObject;
        this.DestroyedObject2 = localIH.destoyed2.gameObject;
        this.ActualIH = localIH;
        SoundController.Instance.Play((this.ActualIH != null ? this.ActualIH.NumericSound : 100).ToString() + "Idle", false);
        this.imageToStatus.SetParent(noda_des_obj);
        this.ImageToScaler.SetParent(noda_des_obj);
        this.DestroyedObject.GetComponent<RectTransform>().SetParent(noda_des_obj);
        this.DestroyedObject2.GetComponent<RectTransform>().SetParent(noda_des_obj);
        this.isEnded = false;
        GameController.Instance.eventHandl(EventsName.DestroyStarted);
        this.isDestroyed = false;
    }

    /// <summary>
    /// Subscribes to Reset, which runs the same return tween and throw as InitNewObject but spawns
    /// nothing. It sets isEnded and isDestroyed, so presses are ignored until another object is
    /// spawned. It needs an existing object and no replay.
    /// </summary>
    public void ResetEvent() {
        GameController.Instance.Reset += () =>  {
            if (this.ActualIH == null)
            {
                return;
            }
            if (this.isRepeat)
            {
                return;
            }
            this.arrow.localEulerAngles = new Vector3(0f, 0f, 260f);
            this.filledImage.fillAmount = 0f;
            float time = 0.0001f;
            float time2 = 0.0001f;
            if (this.pressRect.localPosition.x != this.startPosition.x) {
                float destroyDebuf = (this.ActualIH != null ? this.ActualIH.DestroyDebuf : 1f);
                // As in InitNewObject, the debuff terms cancel and time is (plate x − start x) /
                // 50.
                time = (this.pressRect.localPosition.x - (this.downerEndedPositionX * destroyDebuf) - (this.startPosition.x - (this.downerEndedPositionX * destroyDebuf))) / 50f;
                time2 = (this.pressRect2.localPosition.x - (this.downerEndedPositionX * destroyDebuf) - (this.startPosition2.x - (this.downerEndedPositionX * destroyDebuf))) / 50f;
            }
            this.isClear = true;
            this.isEnded = true;
            this.isDestroyed = true;
            if (time <= 0f) {
                time = 0.0001f;
            }
            if (time2 <= 0f)
            {
                time2 = 0.0001f;
            }
            // Kills the step loop, any recorder and any pending removal before the return tweens
            // start.
            this.StopAllCoroutines();
            SoundController.Instance.Play("press_start", false);
            SoundController.Instance.Play("press_loop" + MechanismIntLevel, true);
            this.pressRect2.DOLocalMoveX(startPosition2.x, time2 / 2f);
            this.pressRect.DOLocalMoveX(startPosition.x, time / 2f).OnComplete(delegate
            {
                SoundController.Instance.StopAllSrc();
                this.isDown = false;
                SoundController.Instance.Stop((this.ActualIH != null ? this.ActualIH.NumericSound : 100).ToString() + "Idle");
                SoundController.Instance.Stop((this.ActualIH != null ? this.ActualIH.NumericSound : 100).ToString() + "Down");
                SoundController.Instance.Stop((this.ActualIH != null ? this.ActualIH.NumericSound : 100).ToString() + "Finish");
                SoundController.Instance.Stop((this.ActualIH != null ? this.ActualIH.NumericSound : 100).ToString() + "Finish2");
                SoundController.Instance.Play("trash", false);
                if (this.ActualIH != null)
                {
                    if (this.imageToStatus.gameObject.activeSelf) {
                        float lImageGS = this.imageToStatus.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                        this.imageToStatus.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                        this.imageToStatus.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(lImageGS * 150f, lImageGS * 40f), ForceMode2D.Impulse);
                    }
                    if (this.ImageToScaler.gameObject.activeSelf)
                    {
                        float lScaleGS = this.ImageToScaler.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                        this.ImageToScaler.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                        this.ImageToScaler.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(lScaleGS * 150f, lScaleGS * 40f), ForceMode2D.Impulse);
                    }
                    if (this.DestroyedObject.activeSelf)
                    {
                        float lDesGS = this.DestroyedObject.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                        this.DestroyedObject.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                        foreach (Rigidbody2D rigidbody2d in from t in this.DestroyedObject.GetComponentsInChildren<Rigidbody2D>()
                                                            where t != null && t.gameObject != this.DestroyedObject
                                                            select t)
                        {
                            rigidbody2d.AddForce(new Vector2(lDesGS * 150f, lDesGS * 40f), ForceMode2D.Impulse);
                        }
                        this.DestroyedObject.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(lDesGS * 150f, lDesGS * 40f), ForceMode2D.Impulse);
                    }
                    if (this.DestroyedObject2.activeSelf)
                    {
                        float lDes2GS = this.DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().gravityScale;
                        this.DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                        foreach (Rigidbody2D rigidbody2d in from t in this.DestroyedObject2.GetComponentsInChildren<Rigidbody2D>()
                                                            where t != null && t.gameObject != this.DestroyedObject2
                                                            select t)
                        {
                            rigidbody2d.AddForce(new Vector2(lDes2GS * 150f, lDes2GS * 40f), ForceMode2D.Impulse);
                        }
                        this.DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(lDes2GS * 150f, lDes2GS * 40f), ForceMode2D.Impulse);
                    }
                    this.StartCoroutine(this.coroDestroy());
                }
            });
        };
    }
    /// <summary>
    /// Removes the thrown object the same way coroInstance does, but spawns nothing. ActualIH stays
    /// null and isClear stays true, so replays and Resets return early until InitNewObject spawns
    /// another object.
    /// </summary>
    private IEnumerator coroDestroy()
    {
        yield return new WaitForSeconds(0.4f);
        if (isRec)
        {
            if (this.coroRec != null)
            {
                this.StopCoroutine(this.coroRec);
            }
            this.isRec = false;
            this.RecHandler.Reinitialize();
        }
        if (this.ActualIH != null)
        {
            
            if (this.ActualIH.gameObject != null)
            {
                Destroy(this.ActualIH.gameObject);
            }
            if (this.imageToStatus != null && this.imageToStatus.gameObject != null)
            {
                Destroy(this.imageToStatus.gameObject);
            }
            if (this.ImageToScaler != null && this.ImageToScaler.gameObject != null)
            {
                Destroy(this.ImageToScaler.gameObject);
            }
            if (this.DestroyedObject != null)
            {
                Destroy(this.DestroyedObject);
            }
            if (this.DestroyedObject2 != null)
            {
                Destroy(this.DestroyedObject2);
            }
            
        }
        this.ActualIH = null;
        this.RecHandler.Reinitialize();
    }
}
