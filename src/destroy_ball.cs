using UnityEngine;
using DG.Tweening;
using System.Collections;
using Random = System.Random;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
public class destroy_ball : MonoBehaviour
{
    public GameObject fxImage;
    public float time;
	// Use this for initialization
	void Start ()
	{
    }

    /// <summary>
    /// Shows the flash on every enable and hides it again after 0.05 seconds.
    /// </summary>
    void OnEnable()
    {
        fxImage.SetActive(true);
        StartCoroutine(coroFX());

    }

	IEnumerator coroFX()
    {
        yield return new WaitForSeconds(0.05f);
        fxImage.SetActive(false);
    }

	// Update is called once per frame
	void Update () {
    }



}
