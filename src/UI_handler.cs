/*
 * Drives the in-game item popup: it pages through ObjectsLibrary's popup items four at a time,
 * building a CreateButton per item under a parent after destroying the previous page. A shared
 * index walks the list with wraparound; right shows the next four, left steps back a page. It also
 * toggles the item popup and the upgrade popup so that opening one closes the other, swaps the
 * opener sprites and plays the matching sounds.
 */
using System.Collections.Generic;
using System.Linq;
using GlobalStats;
using UnityEngine;
using UnityEngine.UI;

public class UI_handler : MonoBehaviour
{
    public static UI_handler Instance;
    public GameObject popupObject;
    public Button backVisualizeButton;
    public Button leftB;
    public Button rightB;
    public Button OpennButton;
    public Sprite ObjPopOff;
    public Sprite ObjPopOn;
    public RectTransform perent_to_create;
    public List<GameObject> destroyList = new List<GameObject>();

    public Button popupUPGOpenner;
    public GameObject ppUpgObj;
    public Sprite popUpgStatical;
    public Sprite popUpgSelected;

    /// <summary>
    /// The getter also resyncs the opener sprite to the popup's actual state before returning it.
    /// </summary>
    public bool popStatus
    {
        get
        {
            OpennButton.GetComponent<Image>().sprite = popupObject.activeSelf ? ObjPopOn : ObjPopOff;
            return popupObject.activeSelf;
        }
        set
        {
            OpennButton.GetComponent<Image>().sprite = value ? ObjPopOn : ObjPopOff;
            popupObject.SetActive(value);
        }
    }

    public List<ItemsClass> getItems => ObjectsLibrary.Instance.popUpItemsList;

    void Awake()
    {
        // Each new handler overwrites Instance; there is no duplicate check.
        Instance = this;
    }

    void Start()
    {
        Recreate();
        backVisualizeButton.onClick.AddListener(GameController.Instance.SetBackVisual);

        popupUPGOpenner.onClick.AddListener(() =>
        {
            // Closes the item popup first so both popups are never open together.
            popStatus = false;
            ppUpgObj.SetActive(!ppUpgObj.activeSelf);
            // Plays "pp2" when the upgrade popup opens and "pp1" when it closes.
            SoundController.Instance.Play("pp" + (ppUpgObj.activeSelf ? 2 : 1));
            popupUPGOpenner.GetComponent<Image>().sprite = ppUpgObj.activeSelf ? popUpgStatical : popUpgSelected;
        });

        leftB.onClick.AddListener(() =>
        {
            SoundController.Instance.Play("click");
            // Recreate leaves index four past the first item shown, so going back eight shows the
            // previous page of four, wrapped as often as a short list needs.
            index -= 8;
            if (index < 0)
                index = (index % getItems.Count + getItems.Count) % getItems.Count;
            Recreate();
        });

        rightB.onClick.AddListener(() =>
        {
            SoundController.Instance.Play("click");
            Recreate();
        });

        OpennButton.onClick.AddListener(() =>
        {
            SoundController.Instance.Play("click");
            popStatus = !popStatus;
            // Opening or closing the item popup always closes the upgrade popup.
            ppUpgObj.SetActive(false);
            popupUPGOpenner.GetComponent<Image>().sprite = ppUpgObj.activeSelf ? popUpgStatical : popUpgSelected;
        });
    }

    void ClearPop()
    {
        if (destroyList.Count > 0)
        {
            // Skips entries already destroyed by other code.
            foreach (var fDestroyable in destroyList.Where(d => d != null))
            {
                Destroy(fDestroyable);
            }

            destroyList.Clear();
        }
    }

    /// <summary>
    /// Index of the next item to show; after a page it sits four past that page's first item.
    /// </summary>
    private int index;
    void Recreate(bool isRightn = true)
    {
        ClearPop();

        for (int i = 0; i < 4; i++)

        {
            var itemButton = Instantiate (ObjectsLibrary.Instance.prefabToPopUp.gameObject, perent_to_create);

            // Needs a non-empty item list, or index 0 is out of range.
            itemButton.GetComponent<CreateButton>().Initialize (getItems[index]);
            destroyList.Add(itemButton.gameObject);
            index++;
            // Wraps to the start, so a list of three shows items 0, 1, 2, 0 and leaves index at 1.
            if (index >= getItems.Count)
                index = 0;
        }
    }

    void Update()
    {
    }
}
