/*
 * Drives a hydraulic-press minigame on UI RectTransforms: holding the press steps it down onto the
 * current object, shrinking that object until it swaps to its broken version and pays gold, and
 * releasing it stops the motion. IDwon starts CoroDown and coroRecFrame; CoroDown moves the press
 * one step per wait, and IUp stops both. Each frame, coroRecFrame stores the state of the moving
 * parts in RecHandler, and coroRepeat plays that record backwards. The handlers registered in
 * Start for InitNewObject and Reset return the press to its start, knock the current object away
 * with physics, and destroy or replace it. The flags isEnded, isDestroyed, isRec and isRepeat are
 * shared by all of these and decide which of them may run.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class press_8000_handler : pressBuster {
	[Header ("END MAIN UPDATE PARAMS")]
	[Header ("")]
	[Header ("")]
	[Header ("PRESS PHISICS PARAMS")]
	[Header ("THIS is a press parametrs")]
	public Button pressDown;
	public bool isStarted=false;
	public bool isEnded=false;
	public RectTransform pressRect;
	public RectTransform decorRect;
	public RectTransform imageToStatus;
	public RectTransform ImageToScaler;
	public RectTransform arrow;
	public Image filledImage;
	public GameObject DestroyedObject;
	public GameObject DestroyedObject2;
	/// <summary>
	/// Base distance below startPosition where the press stops. CoroDown scales it by the object's
	/// DestroyDebuf and by PressSum.
	/// </summary>
	public float downerEndedPositionY;
	/// <summary>
	/// Distance of one press step before MechanismSum scales it. The object and decor move or
	/// shrink by the same scaled amount.
	/// </summary>
	public float downerStepY;
	public float scaleStepY;
	public float angleStep;
	/// <summary>
	/// Seconds between steps in CoroDown. IDwon and CoroDown also use it to turn a distance into a
	/// tween duration.
	/// </summary>
	public float waitTimeFromSeconds;
	public bool isDown=false;
	private float actualTime;
	private float scaleValue=1f;
	public float FILED_BUFF_MAXIMIZTION = 0.02f;
	private Quaternion richagQuat;
	public Vector2 startPosition;
	public Vector2 startPositionDecor;
	public Quaternion arrowSP;
	private bool isEnabled =false;
	public  instans_handler ActualIH;
	public instans_handler StartIC;
	/// <summary>
	/// Set once CoroDown has made a step. IUp runs its stop sounds and StopRotateMachine only while
	/// this is true.
	/// </summary>
	private bool isDownCheck = false;
	/// <summary>
	/// True while coroRecFrame runs. Its loop ends when this is cleared, and stopping coroRec from
	/// elsewhere also clears it.
	/// </summary>
	private bool isRec = false;
	public RecordHandler RecHandler = new RecordHandler();
	/// <summary>
	/// Set for the whole backward replay. It blocks IDwon, a second replay, and the InitNewObject
	/// and Reset handlers.
	/// </summary>
	private bool isRepeat = false;
	public Coroutine coroRec;
	private Coroutine coroDownVar;

	public bool isDestroyed;
	public int StepCount = 0;
	/// <summary>
	/// CoroDown marks the object destroyed once the press bottom reaches this point's local y.
	/// </summary>
	public RectTransform StopPoint;
	public bool SetedCoins = false;

	// instantiater
	[Header("instantiater")]
	public RectTransform noda_des_obj;
	[Header("instantiater")]
	public RectTransform create_point;

    /// <summary>
    /// Each spawned object is added here; nothing in this class removes entries.
    /// </summary>
    public List<GameObject> instantiated_list = new List<GameObject>();

	public GameObject buttonStartNode;
	private  void AWake(){
		
	}

	/// <summary>
	/// Each frame, gathers the current object's parts, the press, the decor, the gauge and the
	/// mechanism parts, and passes them to RecHandler as one step. The frame where isDestroyed is
	/// seen is still recorded before the loop ends.
	/// </summary>
	IEnumerator coroRecFrame () {
		isRec = true;
		while (isRec){
			List<RectTransform> rtList = new List<RectTransform>();
			rtList.Add(imageToStatus);
			rtList.Add(pressRect);
			rtList.Add(decorRect);
			foreach (RectTransform rt in mechanismObjects){
				rtList.Add(rt);
			}
			rtList.Add(arrow);
			rtList.Add(filledImage.GetComponent<RectTransform>());
			rtList.Add(ImageToScaler);
			rtList.Add(DestroyedObject.GetComponent<RectTransform>());
			rtList.Add(DestroyedObject2.GetComponent<RectTransform>());
			RecHandler.InitializeStep(rtList,DestroyedObject2);
			if (isDestroyed){
				isRec = false;
			}
			yield return  new WaitForEndOfFrame();
		}
	}
	/// <summary>
	/// timeScale 0 freezes the WaitForSeconds waits used by this class's other coroutines while the
	/// replay runs.
	/// </summary>
	public void StartRepeat(){
		Time.timeScale = 0;
		StartCoroutine(coroRepeat());
	}
	/// <summary>
	/// Plays the recording backwards while the game is paused with timeScale 0. WaitForEndOfFrame
	/// still returns while paused, which WaitForSeconds would not. Frame 0 is replayed last. A
	/// frame only costs a wait when ApplyFrame returns true.
	/// </summary>
	public IEnumerator coroRepeat (){
		// Stops recording first, so the replay does not add new frames to the record it is
		// reading.
		if (isRec){
			isRec = false;
			this.StopCoroutine(coroRec);
		}
		if (isRepeat){
			yield break;
		}
		isRepeat = true;
		for (var frame = RecHandler.FrameCount - 1; frame >= 0; frame--){
			bool needFrame = RecHandler.ApplyFrame(frame,isDestroyed);
			if (needFrame){
				yield return new WaitForEndOfFrame();
			}
		}
		// Restores the idle sound of the current object; with no object the key becomes "100Idle".
		SoundController.Instance.Play((ActualIH!=null?ActualIH.NumericSound:100).ToString() + "Idle" ); 
		// After the replay, the record is emptied and the end flags are cleared, so a new press
		// can start from the replayed state.
		RecHandler.Reinitialize();
		Time.timeScale = 1;
		isEnded = false;
		isDestroyed = false;
		isRepeat = false;
		yield return new WaitForEndOfFrame();
	}
	// Use this for initialization
	void Start () {
		// Rest positions are saved before the reset handlers are registered, because both handlers
		// tween back to these values.
		startPosition = pressRect.localPosition;
		startPositionDecor = decorRect.localPosition;
		arrowSP = arrow.localRotation;
		InitializeObject();
		ResetEvent();
		// isEnabled starts false and is set only here, so IDwon does nothing until DestroyStarted
		// has fired.
		GameController.Instance.DestroyStarted += ()=>{
			isEnabled = true;
		};
		GameController.Instance.InitObject(StartIC,10);
	}

	/// <summary>
	/// Press-down entry point. It is ignored after the press has reached its end or while a replay
	/// runs, and otherwise starts the machine, recording, sounds, gauge tweens and the stepping
	/// coroutine.
	/// </summary>
	public void IDwon (){
		if (!isEnabled){
			return;
		}
		if (isEnded || isRepeat){
			return;
		}
		StartRotateMachine();
		if (!isRec){
			coroRec = StartCoroutine(coroRecFrame());
		}
		// The handler is removed before it is added, so however often the press is held, one back
		// event starts StartRepeat once.
		GameController.Instance.BackRevisualizationEvent-=StartRepeat;
		GameController.Instance.BackRevisualizationEvent+=StartRepeat;
		SoundController.Instance.Play("press_start",false);
		SoundController.Instance.Play("press_loop"+MechanismIntLevel,true);
		isDown = true;
		float time = 0;
		if (imageToStatus!=null){
			// The approach is only timed when the object's top is still below the press bottom.
			// The gap, divided by one step, gives the number of steps; times the wait, it gives
			// seconds. Example: gap 100, step 10, sum 1 and wait 0.05 give 10 steps, so 0.5 s.
			if (imageToStatus.localPosition.y< pressRect.localPosition.y - addSizeToVerticalOffset()){
				time = pressRect.localPosition.y - addSizeToVerticalOffset() - imageToStatus.localPosition.y;
				time/= downerStepY*MechanismSum();
				time*= waitTimeFromSeconds;
				// During the approach the arrow turns to 200 and the fill moves to 0.1. CoroDown
				// replaces both tweens once the press touches the object.
				arrow.DOLocalRotate(new Vector3(0,0,200f),time);
				filledImage.DOFillAmount(0.1f,time);
			}
		}
		coroDownVar = StartCoroutine(CoroDown());
	}

	/// <summary>
	/// Release handler. It stops stepping and recording and kills the gauge tweens right away. The
	/// stop sounds play only if a step happened since the last release.
	/// </summary>
	public void IUp (){
		isDown = false;
		if (coroDownVar!=null){
			StopCoroutine(coroDownVar);
		}
		if (coroRec!=null){
			isRec = false; 
			StopCoroutine(coroRec);
		}
		filledImage.DOKill();
		arrow.DOKill();
		scaleValue = 1;
		if (!isDownCheck){
			return;
		}
		isDownCheck =false;
		StopRotateMachine();
		SoundController.Instance.StopAllSrc();
		SoundController.Instance.Play("press_end",false);

	}

	/// <summary>
	/// Each loop either makes one step, when the press is above its lower limit and nothing has
	/// ended, or marks the run ended and idles two frames at a time until IUp stops the coroutine.
	/// </summary>
	private 	IEnumerator CoroDown () {
		while(isDown){
			// Lower limit = startPosition.y - downerEndedPositionY * DestroyDebuf * PressSum, with
			// DestroyDebuf taken as 4 when there is no object.
			if (pressRect.localPosition.y - addSizeToVerticalOffset() >startPosition.y - downerEndedPositionY*(ActualIH!=null?ActualIH.DestroyDebuf:4f)*PressSum() && !isEnded && !isDestroyed){
				isDownCheck =true;
				yield return new WaitForSeconds(waitTimeFromSeconds);
				Vector3 vec = pressRect.localPosition;
				vec.y -=downerStepY*MechanismSum();
				if (imageToStatus != null){
					// Contact: the next press position reaches the object's top, so this step
					// crushes the object as well as moving the press.
					if (vec.y - addSizeToVerticalOffset() <= imageToStatus.localPosition.y && !isEnded){
						// Remaining distance to the lower limit, turned into seconds as in IDwon.
						// Example: press bottom at -100 and limit at -300 with step 10, sum 1 and
						// wait 0.05 give 20 steps, so 1 s for the arrow to reach 0 and the fill to
						// reach 1.
						float time = pressRect.localPosition.y - addSizeToVerticalOffset() -(startPosition.y - downerEndedPositionY*(ActualIH!=null?ActualIH.DestroyDebuf:1f)*PressSum());
						time/= downerStepY*MechanismSum();
						time*= waitTimeFromSeconds;
						arrow.DOKill();
						filledImage.DOKill();
						// On first contact, when the scaler is still hidden, an object with caBoom
						// gets no gauge tween; in every other case the gauge tweens.
						if (!ImageToScaler.gameObject.activeSelf && ActualIH!=null){
							if (ActualIH.caBoom){
							} else {
							arrow.DOLocalRotate(Vector3.zero,time,RotateMode.FastBeyond360);
							filledImage.DOFillAmount(1f,time);
							}
						} else {
							arrow.DOLocalRotate(Vector3.zero,time,RotateMode.FastBeyond360);
							filledImage.DOFillAmount(1f,time);
						}
						// The Down sound starts only from the second contact step, because the
						// scaler is made visible just below, after this check.
						if (ImageToScaler!=null && ImageToScaler.gameObject.activeSelf){
							SoundController.Instance.Stop((ActualIH!=null?ActualIH.NumericSound:100).ToString() + "Idle" ); 
							SoundController.Instance.PlayNotPlaying((ActualIH!=null?ActualIH.NumericSound:100).ToString() + "Down" ); 
						}
						// First contact swaps the static image for the scalable one that is shrunk
						// from now on.
						if (imageToStatus.gameObject.activeSelf){
						ImageToScaler.gameObject.SetActive(true);
						imageToStatus.gameObject.SetActive(false);
						}
						// The scaler and the broken object shrink by the same amount the press
						// moves, so the object stays under the press face.
						Vector2 scalerSize = ImageToScaler.sizeDelta;
						scalerSize.y-=downerStepY * MechanismSum();
						ImageToScaler.sizeDelta  =scalerSize;
						RectTransform destroyedRect = DestroyedObject.GetComponent<RectTransform>();
						Vector2 destroyedSize = destroyedRect.sizeDelta;
						destroyedSize.y-=downerStepY * MechanismSum();
						destroyedRect.sizeDelta  =destroyedSize;
						StepCount++;
					}
				}
				// The swap to the broken object and the gold award happen once, because the scaler
				// is hidden here and the check needs it to be active.
				if (ImageToScaler.sizeDelta.y <= ActualIH.destroyedScale.y && ImageToScaler!=null && ImageToScaler.gameObject.activeSelf){
					ImageToScaler.gameObject.SetActive(false);
					if (DestroyedObject!=null){
						DestroyedObject.SetActive(true);
					}
					if (DestroyedObject2!=null){
						DestroyedObject2.SetActive(true);
					}
					SoundController.Instance.Stop((ActualIH!=null?ActualIH.NumericSound:100).ToString() + "Idle" ); 
					SoundController.Instance.Stop((ActualIH!=null?ActualIH.NumericSound:100).ToString() + "Down" ); 
					SoundController.Instance.Play((ActualIH!=null?ActualIH.NumericSound:100).ToString() + "Finish" ); 
					SoundController.Instance.Play((ActualIH!=null?ActualIH.NumericSound:100).ToString() + "Finish2" ); 
					// Gold = GOLD_VALUE times the sum of the four valuers, rounded. Example: 10 *
					// 1.3 gives 13.
					GlobalStats.GlobalObserver.GoldMoney += Mathf.RoundToInt(GOLD_VALUE*(GetMechanismValuer + GetPlatformValuer + GetPresslValuer + GetMonometrValuer));
				}
				if (pressRect.localPosition.y - addSizeToVerticalOffset() <= StopPoint.localPosition.y){
					arrow.DOKill();
					filledImage.DOKill();
					isDestroyed = true;
				}
				// The decor moves down by the same step as the press.
				Vector3 decVec = decorRect.localPosition;
				decVec.y -=downerStepY*MechanismSum();
				decorRect.localPosition = decVec;
				pressRect.localPosition = vec;
			}else {
				bool isDestroyLocal = ImageToScaler.sizeDelta.y <= ActualIH.destroyedScale.y;
							isDestroyed = true;
				if (!isEnded){
					StopRotateMachine();
					SoundController.Instance.Stop((ActualIH!=null?ActualIH.NumericSound:100).ToString() + "Idle" ); 
					SoundController.Instance.Stop((ActualIH!=null?ActualIH.NumericSound:100).ToString() + "Down" ); 
				}

				// Both flags stay set, so later loops skip stepping and IDwon is refused until a
				// new object or a replay clears them.
				isEnded = true;

				yield return new WaitForEndOfFrame();
				yield return  new WaitForEndOfFrame();
			}
		}
	}
	public void InitializeObject(){
		// When a new object is requested, resets the gauge, takes IVal as the gold value, and
		// tweens the press and decor back to rest. When the tween completes, the old object is
		// knocked away and replaced, or, with no object yet, the new one is spawned at once.
		GameController.Instance.InitNewObject+= (instans_handler value, int IVal)=>{
			if (isRepeat){
				return;
			}
			if (arrow!=null){
			arrow.transform.localEulerAngles = new Vector3 (0,0,260);
			}
			float time = 0.0001f;
			filledImage.fillAmount = 0;
			if (pressRect.localPosition.y != startPosition.y) {
				float destroyDebuf = ActualIH!=null?ActualIH.DestroyDebuf:1f;
				// The DestroyDebuf terms cancel, so time = (press y - start y) / -50. Example:
				// press at -300 and start at 0 give 6, and each tween takes 3 s. A press at or
				// above start gives time 0 or less, which is clamped below.
				time =((pressRect.localPosition.y - downerEndedPositionY * destroyDebuf) - (startPosition.y - downerEndedPositionY*destroyDebuf))/(-50);
			}
			
			GOLD_VALUE = IVal;
			SetedCoins = false;
			if (time<=0){
				time = 0.0001f;
			}
			// This also stops coroRecFrame without clearing isRec, which is why the spawn branch
			// checks isRec and resets the record.
			StopAllCoroutines();
	decorRect.DOLocalMoveY(startPositionDecor.y,time/2);
			if (ActualIH!=null){
				SoundController.Instance.Play("press_start",false);
				SoundController.Instance.Play("press_loop"+MechanismIntLevel,true);
			}
			StartRotateMachine();
			pressRect.DOLocalMoveY(startPosition.y,time/2).OnComplete (()=>{
				StopRotateMachine();
				SoundController.Instance.StopAllSrc();
				isDown = false;
				if (ActualIH!=null){
					SoundController.Instance.Stop((ActualIH!=null?ActualIH.NumericSound:100).ToString() + "Idle" ); 
					SoundController.Instance.Stop((ActualIH!=null?ActualIH.NumericSound:100).ToString() + "Down" ); 
					SoundController.Instance.Stop((ActualIH!=null?ActualIH.NumericSound:100).ToString() + "Finish" ); 
					SoundController.Instance.Stop((ActualIH!=null?ActualIH.NumericSound:100).ToString() + "Finish2" ); 
					SoundController.Instance.Play("trash" ); 
					if (imageToStatus.gameObject.activeSelf){
						// Each visible part becomes simulated and gets an impulse of (150, 40)
						// times its own gravityScale, so a gravityScale of 2 gives (300, 80).
						float gravityScale = imageToStatus.gameObject.GetComponent<Rigidbody2D>().gravityScale;
							imageToStatus.gameObject.GetComponent<Rigidbody2D>().simulated = true;
							imageToStatus.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150 * gravityScale,40 * gravityScale),ForceMode2D.Impulse);
					}
					if (ImageToScaler.gameObject.activeSelf){
						float gravityScale = ImageToScaler.gameObject.GetComponent<Rigidbody2D>().gravityScale;
							ImageToScaler.gameObject.GetComponent<Rigidbody2D>().simulated = true;
							ImageToScaler.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150 * gravityScale,40 * gravityScale),ForceMode2D.Impulse);
					}
					if (DestroyedObject.activeSelf){
						float gravityScale = DestroyedObject.gameObject.GetComponent<Rigidbody2D>().gravityScale;
							DestroyedObject.gameObject.GetComponent<Rigidbody2D>().simulated = true;
							// The root body is excluded here, so it gets its impulse only once,
							// just below.
							foreach (var item in DestroyedObject.GetComponentsInChildren<Rigidbody2D>().Where(t=>t!=null&&t.gameObject!=DestroyedObject)){
								item.AddForce(new Vector2(150 * gravityScale,40 * gravityScale),ForceMode2D.Impulse);
							}
							// Stops recording 0.2 s later, so the knocked-away pieces are recorded
							// only briefly.
							StartCoroutine(coroStop());
							DestroyedObject.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150 * gravityScale,40 * gravityScale),ForceMode2D.Impulse);
					}
					if (DestroyedObject2.activeSelf){
						float gravityScale = DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().gravityScale;
							DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().simulated = true;
							foreach (var item in DestroyedObject2.GetComponentsInChildren<Rigidbody2D>().Where(t=>t!=null&&t.gameObject!=DestroyedObject2)){
								item.AddForce(new Vector2(150 * gravityScale,40 * gravityScale),ForceMode2D.Impulse);
							}
							StartCoroutine(coroStop());
							DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150 * gravityScale,40 * gravityScale),ForceMode2D.Impulse);
					}
					StartCoroutine(coroInstance(value));
				} else {
					// The new object's parts are moved out from under it to noda_des_obj. This is
					// why the destroy coroutines destroy each part as well as the object.
					GameObject obj = Instantiate(value.gameObject,noda_des_obj);
					obj.GetComponent<RectTransform>().localPosition = create_point.localPosition;
					if (isRec){
						if (coroRec!=null){							
							StopCoroutine(coroRec);
						}
						isRec = false;
						RecHandler.Reinitialize();
					}
					RecHandler.Reinitialize();
					instantiated_list.Add(obj);
					instans_handler ih = obj.GetComponent<instans_handler>();
					imageToStatus = ih.statical;
					ImageToScaler  =ih.destroying;
					DestroyedObject = ih.destroyed.gameObject;
					DestroyedObject2 = ih.destoyed2.gameObject;
					
					ActualIH = ih;
					SoundController.Instance.Play((ActualIH!=null?ActualIH.NumericSound:100).ToString() + "Idle" ); 
					imageToStatus.SetParent(noda_des_obj);
					ImageToScaler.SetParent(noda_des_obj);
					DestroyedObject.GetComponent<RectTransform>().SetParent(noda_des_obj);
					DestroyedObject2.GetComponent<RectTransform>().SetParent(noda_des_obj);
					isEnded = false;
					// Raising DestroyStarted while isDestroyed is cleared readies the press for
					// the new object.
					GameController.Instance.eventHandl(EventsName.DestroyStarted);
					isDestroyed = false;
				}
			});
		};
	}
	/// <summary>
	/// Waits 0.2 s, then ends the recording coroutine if one was started.
	/// </summary>
	private IEnumerator coroStop(){
		yield return new WaitForSeconds(0.2f);
		if (coroRec!=null){
			isRec = false;
			StopCoroutine(coroRec);
		}
	}
	/// <summary>
	/// Waits 0.4 s while the knocked-away pieces fly. It then destroys the old object and each part
	/// separately, because the parts were re-parented away from it. Last, it spawns and wires the
	/// new object the same way the no-object branch does.
	/// </summary>
	IEnumerator coroInstance (instans_handler value) {
		yield return new WaitForSeconds(0.4f);
		if (isRec){
			if (coroRec!=null){							
				StopCoroutine(coroRec);
			}
			isRec = false;
			RecHandler.Reinitialize();
		}
		if (ActualIH!=null){
			if (ActualIH.gameObject!=null){
			Destroy(ActualIH.gameObject);
			}
			if (imageToStatus!=null && imageToStatus.gameObject!=null){
			Destroy(imageToStatus.gameObject);
			}
			if (ImageToScaler!=null && ImageToScaler.gameObject!=null){
			Destroy(ImageToScaler.gameObject);
			}
			if (DestroyedObject!=null){
			Destroy(DestroyedObject);
			}
			if (DestroyedObject2!=null){
			Destroy(DestroyedObject2);
			}
		}
		ActualIH = null;
		RecHandler.Reinitialize();
		GameObject obj = Instantiate(value.gameObject,noda_des_obj);
		obj.GetComponent<RectTransform>().localPosition = create_point.localPosition;
		instantiated_list.Add(obj);
		instans_handler ih = obj.GetComponent<instans_handler>();
		imageToStatus = ih.statical;
		ImageToScaler  =ih.destroying;
		DestroyedObject = ih.destroyed.gameObject;
		DestroyedObject2 = ih.destoyed2.gameObject;
		
		ActualIH = ih;
		SoundController.Instance.Play((ActualIH!=null?ActualIH.NumericSound:100).ToString() + "Idle" ); 
		imageToStatus.SetParent(noda_des_obj);
		ImageToScaler.SetParent(noda_des_obj);
		DestroyedObject.GetComponent<RectTransform>().SetParent(noda_des_obj);
		DestroyedObject2.GetComponent<RectTransform>().SetParent(noda_des_obj);
		isEnded = false;
		GameController.Instance.eventHandl(EventsName.DestroyStarted);
		isDestroyed = false;
	}
	/// <summary>
	/// Unlike InitNewObject, a reset with no current object does nothing. It sets both end flags
	/// before the tween, so IDwon is refused until the next object arrives.
	/// </summary>
	public void ResetEvent(){
		GameController.Instance.Reset+= ()=>{
			if (ActualIH == null){
				return;
			}
			if (isRepeat){
				return;
			}
			arrow.transform.localEulerAngles = new Vector3 (0,0,260);
			filledImage.fillAmount = 0;
			float time = 0.0001f;
			if (pressRect.localPosition.y != startPosition.y) {
				float destroyDebuf = ActualIH!=null?ActualIH.DestroyDebuf:1f;
				time =((pressRect.localPosition.y - downerEndedPositionY * destroyDebuf) - (startPosition.y - downerEndedPositionY*destroyDebuf))/(-50);
			}
			isEnded = true;
			isDestroyed = true;
			if (time<=0){
				time = 0.0001f;
			}
	StopAllCoroutines();
	decorRect.DOLocalMoveY(startPositionDecor.y,time/2);
			SoundController.Instance.Play("press_start",false);
			SoundController.Instance.Play("press_loop"+MechanismIntLevel,true);
			StartRotateMachine();
			pressRect.DOLocalMoveY(startPosition.y,time/2).OnComplete (()=>{
				StopRotateMachine();
				SoundController.Instance.StopAllSrc();
				isDown = false;
				SoundController.Instance.Stop((ActualIH!=null?ActualIH.NumericSound:100).ToString() + "Idle" ); 
				SoundController.Instance.Stop((ActualIH!=null?ActualIH.NumericSound:100).ToString() + "Down" ); 
				SoundController.Instance.Stop((ActualIH!=null?ActualIH.NumericSound:100).ToString() + "Finish" ); 
				SoundController.Instance.Stop((ActualIH!=null?ActualIH.NumericSound:100).ToString() + "Finish2" ); 
				SoundController.Instance.Play("trash" ); 
				if (ActualIH!=null){
					if (imageToStatus.gameObject.activeSelf){
						float gravityScale = imageToStatus.gameObject.GetComponent<Rigidbody2D>().gravityScale;
							imageToStatus.gameObject.GetComponent<Rigidbody2D>().simulated = true;
							imageToStatus.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150 * gravityScale,40 * gravityScale),ForceMode2D.Impulse);
					}
					if (ImageToScaler.gameObject.activeSelf){
						float gravityScale = ImageToScaler.gameObject.GetComponent<Rigidbody2D>().gravityScale;
							ImageToScaler.gameObject.GetComponent<Rigidbody2D>().simulated = true;
							ImageToScaler.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150 * gravityScale,40 * gravityScale),ForceMode2D.Impulse);
					}
					if (DestroyedObject.activeSelf){
						float gravityScale = DestroyedObject.gameObject.GetComponent<Rigidbody2D>().gravityScale;
							DestroyedObject.gameObject.GetComponent<Rigidbody2D>().simulated = true;
							foreach (var item in DestroyedObject.GetComponentsInChildren<Rigidbody2D>().Where(t=>t!=null&&t.gameObject!=DestroyedObject)){
								item.AddForce(new Vector2(150 * gravityScale,40 * gravityScale),ForceMode2D.Impulse);
							}
							DestroyedObject.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150 * gravityScale,40 * gravityScale),ForceMode2D.Impulse);
					}
					if (DestroyedObject2.activeSelf){
						float gravityScale = DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().gravityScale;
							DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().simulated = true;
							foreach (var item in DestroyedObject2.GetComponentsInChildren<Rigidbody2D>().Where(t=>t!=null&&t.gameObject!=DestroyedObject2)){
								item.AddForce(new Vector2(150 * gravityScale,40 * gravityScale),ForceMode2D.Impulse);
							}
							DestroyedObject2.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(150 * gravityScale,40 * gravityScale),ForceMode2D.Impulse);
					}
					// With the object knocked away, coroDestroy removes it without spawning a
					// replacement.
					StartCoroutine(coroDestroy());
				}
			});
		};
	}
	/// <summary>
	/// Waits 0.4 s, as coroInstance does, then clears the record and destroys the current object
	/// and its parts. It leaves ActualIH null, so a later reset returns early.
	/// </summary>
	private IEnumerator coroDestroy(){
		yield return new WaitForSeconds(0.4f);
		if (isRec){
			if (coroRec!=null){							
				StopCoroutine(coroRec);
			}
			isRec = false;
			RecHandler.Reinitialize();
		}
		if (ActualIH!=null){
			if (ActualIH.gameObject!=null){
			Destroy(ActualIH.gameObject);
			}
			if (imageToStatus!=null && imageToStatus.gameObject!=null){
			Destroy(imageToStatus.gameObject);
			}
			if (ImageToScaler!=null && ImageToScaler.gameObject!=null){
			Destroy(ImageToScaler.gameObject);
			}
			if (DestroyedObject!=null){
			Destroy(DestroyedObject);
			}
			if (DestroyedObject2!=null){
			Destroy(DestroyedObject2);
			}
		}
		ActualIH = null;
		RecHandler.Reinitialize();
	}
	// Update is called once per frame
	void Update () {
	}
}
