/*
 * Holds object and layout references in inspector fields; its one method, Back, loads the scene
 * named Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class iOSTweaks : MonoBehaviour
{
    public GameObject[] disableGameObjects;
    public GameObject[] enableGameObject;
    public VerticalLayoutGroup chooseTopPad;

    public void Back()
    {
        SceneManager.LoadScene("Start");
    }
}
