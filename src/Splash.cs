/*
 * Each time the object is enabled, slides every listed RectTransform to its matching local
 * position over 0.2 seconds, then hides it. trPosList needs at least as many entries as trList.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Splash : MonoBehaviour
{
    public List<RectTransform> trList;
    public List<Vector3> trPosList;

    void OnEnable()
    {
        for (int i = 0; i < trList.Count; i++) {
          // Copies the index so each completion callback hides its own transform rather than the
          // final loop value.
          int j = i;
          trList[i].DOLocalMove(trPosList[i], 0.2f).OnComplete(()=>{ trList[j].gameObject.SetActive(false); });
        }
    }

    void Update()
    {

    }
}
