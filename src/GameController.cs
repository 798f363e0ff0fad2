/*
 * A scene hub sets the static Instance in Awake. It declares events for the destruction steps,
 * reset, cleanup and position requests. eventHandl raises the event matching an EventsName value
 * and skips events that have no subscribers. InitObject and SetBackVisual raise InitNewObject and
 * the back event. Start spawns the current stage's press and hands it to the upgrade popup. Update
 * mirrors gold into moneyText.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

// ReSharper disable once CheckNamespace


public class GameController : MonoBehaviour
{

    #region Delegates and Events

    public upgradePopUp UpgradePopUp;

    public delegate void StartDestroy();

    public delegate void destroyerEnterer();

    public delegate void destroyerStepOne();

    public delegate void DestroyerStepTwo();

    public delegate void DestroyerEnded();

    public delegate void Restart();

    public delegate void ClearScenes();

    public delegate void GetPositionInstance();

    public delegate void GoBack();

    public delegate void InstantiateObject(instans_handler objToInstance, int scores = 0);

    #endregion
    public event StartDestroy DestroyStarted;
    public event destroyerEnterer EnterToDestroy;
    public event destroyerStepOne StepOne;
    public event DestroyerStepTwo StepTwo;
    public event DestroyerEnded EndDestroy;
    public event Restart Reset;
    public event ClearScenes Clean;
    public event GetPositionInstance GetPistitionToInstance;
    public event InstantiateObject InitNewObject;

    /// <summary>
    /// An EventsName value with no case below throws ArgumentOutOfRangeException.
    /// </summary>
    public void eventHandl(EventsName nameEvent)
    {
        switch (nameEvent)
        {
            case EventsName.DestroyStarted:
                DestroyStarted?.Invoke();
                break;
            case EventsName.EnterToDestroy:
                EnterToDestroy?.Invoke();
                break;
            case EventsName.StepOne:
                StepOne?.Invoke();
                break;
            case EventsName.StepTwo:
                StepTwo?.Invoke();
                break;
            case EventsName.EndDestroy:
                EndDestroy?.Invoke();
                break;
            case EventsName.Reset:
                Reset?.Invoke();
                break;
            case EventsName.Clean:
                Clean?.Invoke();
                break;
            case EventsName.GetPistitionToInstance:
                GetPistitionToInstance?.Invoke();
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(nameEvent), nameEvent, null);
        }
    }

    public event GoBack BackRevisualizationEvent;
    /// <summary>
    /// With no subscriber, nothing happens and no click sound plays.
    /// </summary>
    public void SetBackVisual()
    {
        if (BackRevisualizationEvent != null)
        {
            SoundController.Instance.Play("click",false);
            BackRevisualizationEvent();

        }
    }

    #region Singleton

    public static GameController Instance;

    #endregion
    
    #region References

    #endregion

    #region Variables

    #endregion

    #region GlobalFuncs

    public void GettedPosition(Vector2 position)
    {
    }

    #endregion
    


    private void Awake()
    {
        // If several instances run Awake, the last one assigned wins.
        Instance = this;
    }

    public Text moneyText;


    private void Start()
    {
       // stageIndex indexes pressList to pick the press prefab. Sibling index 1 places the
       // press second among the children, which sets its UI draw order.
       GameObject pressObject =  Instantiate(ObjectsLibrary.Instance.pressList[GlobalStats.GlobalObserver.stageIndex], GetComponent<RectTransform>());
        pressObject.GetComponent<RectTransform>().SetSiblingIndex(1);
        // The popup receives the spawned press's pressBuster component.
        UpgradePopUp.InitializePP(pressObject.GetComponent<pressBuster>());
    }


    /// <summary>
    /// With no subscriber, only a log line is written. scores defaults to 0.
    /// </summary>
    public void InitObject(instans_handler ih, int scores = 0)
    {
        if (InitNewObject != null)
            InitNewObject.Invoke(ih, scores);
        else
            Debug.Log("don't start init");


    }

    public void ClearButton()
    {
        SoundController.Instance.Play("click",false);
        // The reset is raised through eventHandl, so the Reset subscribers run.
        eventHandl(EventsName.Reset);
    }

    private void Update()
    {
        // Rewriting every frame keeps the display in step with gold changes made elsewhere, such
        // as purchases or the console.
        moneyText.text = GlobalStats.GlobalObserver.GoldMoney.ToString();
    }
}
