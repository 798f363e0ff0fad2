/*
 * Passes one pressBuster to every upgrade row in the list, wiring each row's button and refreshing
 * its price and level display.
 */
using System.Collections.Generic;
using GlobalStats;
using UnityEngine;
using UnityEngine.UI;

public class upgradePopUp : MonoBehaviour {
    public List<upgradeCall> callsList;
    void Start () {}

    public void InitializePP(pressBuster pB)
    {
        foreach (var fCall in callsList) {
            fCall.Initialize(pB);
        }
    }

    void Update () {}
}
