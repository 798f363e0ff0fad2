using UnityEngine;
using UnityEngine.UI;

public class L18n : MonoBehaviour
{
    public string key;
   
    /// <summary>
    /// Text is set once at Start, and a Text component is required on the same object.
    /// </summary>
    void Start()
    {
        GetComponent<Text>().text = Localization.inst.GetString(key);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
