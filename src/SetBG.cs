/*
 * Sets this object's Image sprite to the background matching the chosen stage index.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetBG : MonoBehaviour
{
    void Start()
    {
        GetComponent<Image>().sprite = ObjectsLibrary.Instance.bgList[GlobalStats.GlobalObserver.stageIndex];
    }

    void Update()
    {

    }
}
