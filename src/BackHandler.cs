/*
 * Reloads the scene at build index Index when this object's Button is clicked or Escape is
 * released, stopping all sounds and playing a click first.
 */
using GlobalStats;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackHandler : MonoBehaviour
{
    public int Index;
    void Start()
    {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { Back(); });
    }

    private void Back()
    {

        SoundController.Instance.StopAllSrc();
        SoundController.Instance.Play("click");
        SceneManager.LoadScene(Index);
        AdmobController.Instance.SceneLoading();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Back();
        }
    }
}
