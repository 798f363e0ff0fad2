/*
 * Records and replays snapshots of UI object state. Each InitializeStep call appends one
 * FrameStep. For each object the step stores the active flag, the local transform, sizeDelta and,
 * for Filled Images, fillAmount. The objects come from the given RectTransform list plus the
 * Rigidbody2D objects under endedObject. ApplyFrame writes one stored frame back and reports
 * whether anything differed. Frames are indexed from 0 to FrameCount - 1 in recording order, and
 * Reinitialize drops them all.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class RecordHandler
{
    public List<FrameStep> frameRecList = new List<FrameStep>();


    public void Reinitialize()
    {
        frameRecList.Clear();
    }

    public void InitializeStep(List<RectTransform> initiatedOBJ, GameObject endedObject)
    {
        FrameStep step = new FrameStep();

        foreach (var item in initiatedOBJ)
        {

            stepElement element = new stepElement();

            element.obj = item.gameObject;
            element.isActive = item.gameObject.activeSelf;
            element.localPosition = item.localPosition;
            element.localRotationQ = item.localRotation;
            element.localScale = item.localScale;
            element.sizeDelta = item.sizeDelta;

            // Only Filled images record a fill amount. Other objects keep isFilled false, so
            // ApplyFrame ignores their fill.
            if (item.GetComponent<Image>() && item.GetComponent<Image>().type == Image.Type.Filled)
            {
                element.isFilled = true;
                element.FiledStatus = item.GetComponent<Image>().fillAmount;
            }


            step.elementOfStepFrame.Add(element);
        }

        // GetComponentsInChildren skips inactive children by default and includes endedObject
        // itself. Each object found must carry a RectTransform for its sizeDelta to be read.
        IEnumerable<Rigidbody2D> targetInListFromPlatform = endedObject.GetComponentsInChildren<Rigidbody2D>().Where(t => t != null);
        foreach (var item in targetInListFromPlatform)
        {
            stepElement element = new stepElement();

            element.obj = item.gameObject;
            element.localPosition = item.transform.localPosition;
            element.localScale = item.transform.localScale;
            element.localRotationQ = item.transform.localRotation;
            element.isActive = item.gameObject.activeSelf;
            element.sizeDelta = item.GetComponent<RectTransform>().sizeDelta;

            step.elementOfStepFrame.Add(element);
        }

        frameRecList.Add(step);
    }


    public int FrameCount
    {
        get
        {
            return (frameRecList.Count);
        }
    }

    /// <summary>
    /// The index must lie within the recorded frames, or the List indexer throws.
    /// </summary>
    public bool ApplyFrame(int index, bool isDestroy)
    {
        bool IsMoving = false;
        var result = frameRecList[index].elementOfStepFrame;
        foreach (var item in result)
        {

            // In Unity a destroyed object compares equal to null, so entries whose object was
            // destroyed after recording are skipped.
            if (item.obj == null)
            {
                continue;
            }


            // The active state is restored even when nothing else differs, and it never counts as
            // movement.
            item.obj.SetActive(item.isActive);
            if (item.obj.transform.localPosition != item.localPosition || item.obj.transform.localScale != item.localScale || item.obj.transform.localRotation != item.localRotationQ
                 || item.obj.GetComponent<RectTransform>().sizeDelta != item.sizeDelta
                 || (item.isFilled && item.obj.GetComponent<Image>().fillAmount != item.FiledStatus))
            {

                item.obj.transform.localRotation = item.localRotationQ;
                item.obj.transform.localPosition = item.localPosition;
                item.obj.GetComponent<RectTransform>().sizeDelta = item.sizeDelta;

                if (item.isFilled)
                {
                    item.obj.GetComponent<Image>().fillAmount = item.FiledStatus;
                }
                // A false result therefore means every surviving object already matched the frame.
                IsMoving = true;
                item.obj.transform.localScale = item.localScale;
            }

        }



        return IsMoving;
    }
}

public class FrameStep
{
    public List<stepElement> elementOfStepFrame = new List<stepElement>();
}
public class stepElement
{
    public GameObject obj;
    public Vector3 localPosition;
    public Vector3 localScale;
    public bool isActive;
    public Quaternion localRotationQ;
    public Vector2 sizeDelta;
    public float FiledStatus;
    public bool isFilled;
}
