using UnityEngine;
using UnityEngine.SceneManagement;

public class StartMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void StartGame()
    {
        // The coroutine runs on this menu, so scene loading is driven from here.
        StartCoroutine(FindObjectOfType<UI>().DoLoadScene("Main"));
    }
}
