using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene library of the game: one press prefab and one background per stage, and the shop's items.
/// </summary>
public class ObjectsLibrary : MonoBehaviour
{
    public static ObjectsLibrary Instance;

    /// <summary>
    /// Picked by GlobalObserver.stageIndex.
    /// </summary>
    public List<GameObject> pressList;
    public List<Sprite> bgList;
    public List<GlobalStats.ItemsClass> popUpItemsList;
    public CreateButton prefabToPopUp;

    private void Awake()
    {
        Instance = this;
    }
}
