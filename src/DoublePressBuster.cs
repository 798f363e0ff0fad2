/*
 * A pressBuster variant keeps a list of second-press panels. Regenerate_2_press hides all of them,
 * then shows only the panel at index with the given sprite at native size.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DoublePressBuster : pressBuster
{
    public List<GameObject> press_2_obj;

    public void Regenerate_2_press(Sprite sp, int index)
    {
        foreach (var panel in press_2_obj)
        {
            panel.SetActive(false);

        }

        GameObject tempPanel = press_2_obj[index];
        tempPanel.SetActive(true);
        tempPanel.GetComponent<Image>().sprite = sp;
        tempPanel.GetComponent<Image>().SetNativeSize();
    }

    private void Update()
    {
        
    }
}
