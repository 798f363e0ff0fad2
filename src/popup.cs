/*
 * One shared dialog with confirm and close buttons, reused for several offers: an ad to unlock a
 * level entry or an in-game item, an ad for coins, or spending coins on a priced action. Start
 * loads themed sprites from Resources and sets a contrasting text colour. Each Init variant clears
 * the confirm listeners, sets localized text, attaches one new handler and shows StatObj.
 * Confirming hides the dialog; closing hides it and drops the pending handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class popup : MonoBehaviour
{
    public ColorPopUp PopUpColor;
    public Button do_;
    public Button close_;
    public Text DescriptionText;
    public GameObject bg_;
    public static popup inst;
    public string tempName;

    public GameObject StatObj;

    void Awake() {
      inst = this;
    }
    void Start()
    {
        // Builds paths such as "Popup/black/do" from the theme name.
        do_.GetComponent<Image>().sprite = Resources.Load<Sprite>("Popup/" + PopUpColor.ToString() + "/do");
        close_.GetComponent<Image>().sprite = Resources.Load<Sprite>("Popup/" + PopUpColor.ToString() + "/close");
        bg_.GetComponent<Image>().sprite = Resources.Load<Sprite>("Popup/" + PopUpColor.ToString() + "/bg");
        // White text on the black theme, black text on the white one.
        DescriptionText.color = (PopUpColor == ColorPopUp.black) ? Color.white : Color.black;

        close_.onClick.AddListener(() =>
        {
            SoundController.Instance.Play("click");
            StatObj.SetActive(false);
            do_.onClick.RemoveAllListeners();
        });
    }

    /// <summary>
    /// Like the other Init methods this one clears listeners first, so no earlier action fires with
    /// the ad request.
    /// </summary>
    public void Init(string name) {



        DescriptionText.text = Localization.inst.GetString("ShowAdDesc");
        do_.onClick.RemoveAllListeners();

        do_.onClick.AddListener(() =>
        {
            SoundController.Instance.Play("click");
            // tempName is read at click time, so it holds the name assigned below, not the earlier
            // value.
            ShowUnityAd.inst.ShowAd(tempName);
            StatObj.SetActive(false);
            do_.onClick.RemoveAllListeners();
        });
        tempName = name;
        StatObj.SetActive(true);
    }
    public void InitInGame(string key, GameObject lockObj) {

      DescriptionText.text = Localization.inst.GetString("ShowAdDesc");
      do_.onClick.RemoveAllListeners();
      do_.onClick.AddListener(() =>
      {
          SoundController.Instance.Play("click");
          ShowUnityAd.inst.ShowAdGame(key, lockObj);
          StatObj.SetActive(false);
          do_.onClick.RemoveAllListeners();
      });
      // name here is this component's GameObject name; the handler uses key and lockObj directly.
      tempName = name;
      StatObj.SetActive(true);
    }


    public void initCoins(bool notAnought = false)
    {
        do_.onClick.RemoveAllListeners();
        do_.onClick.AddListener(() =>
        {
            SoundController.Instance.Play("click");
            ShowUnityAd.inst.ShowAdRecoins();
            StatObj.SetActive(false);
            do_.onClick.RemoveAllListeners();
        });
        // notAnought picks the "not enough coins" text over the plain offer.
        DescriptionText.text = Localization.inst.GetString (notAnought ? "popup_add_coins_not_enough" : "popup_add_coins");
        StatObj.SetActive(true);
    }

    public void InitPriceAction(int price, System.Action action)
    {
        do_.onClick.RemoveAllListeners();
        do_.onClick.AddListener(() =>
        {
            SoundController.Instance.Play("click");
            StatObj.SetActive(false);
            // The action runs after the dialog hides; this listener stays attached until the next
            // Init or close.
            action ();
        });
        // For price 50 the text reads the "bay_at" string, then 50, then the "coinL" string.
        DescriptionText.text = Localization.inst.GetString("bay_at") + price + Localization.inst.GetString("coinL");
        StatObj.SetActive(true);
    }

    void Update()
    {

    }
}
