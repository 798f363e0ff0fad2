using UnityEngine;

/// <summary>
/// One crushable object prefab: its whole, squashed and broken parts, its sounds and how far the
/// presses travel for it.
/// </summary>
public class instans_handler : MonoBehaviour
{
    public RectTransform statical;
    public RectTransform destroying;
    public RectTransform destroyed;
    public RectTransform destoyed2;

    /// <summary>
    /// Prefix of the object's sound names, as in "1Idle", "1Down", "1Finish" and "1Finish2".
    /// </summary>
    public int NumericSound;

    /// <summary>
    /// Travel multipliers that the presses read.
    /// </summary>
    public float DestroyDebuf = 1f;
    public float DestroyDebuf2 = 1f;
    public float DestroyDebuf3 = 1f;
    public bool caBoom;

    /// <summary>
    /// The squashed size at which the object breaks: y for the vertical presses, x for the 3000 press.
    /// </summary>
    public Vector2 destroyedScale;
}
