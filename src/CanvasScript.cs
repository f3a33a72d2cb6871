/*
 * Runs a menu that steps through a list of panels: only the first starts visible, and each
 * accepted key press hides the current panel and shows the next. Three buttons load the scenes at
 * build indexes 2, 1 and 3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CanvasScript : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject[] gameObjects;
    public Button ButtonSP;
    public Button ButtonNP;
    public Button ButtonMEP;
    float cooldown;
    float CurrentTime;
    int iterator;
    void Start()
    {
        cooldown = 300;
        CurrentTime = Time.time * 500;
        foreach (GameObject g in gameObjects)
        {
            g.SetActive(false);
        }
        gameObjects[0].SetActive(true);
        ButtonSP.onClick.AddListener(() => OnButtonSPClick(ButtonSP));
        ButtonNP.onClick.AddListener(() => OnButtonNPClick(ButtonSP));
        ButtonMEP.onClick.AddListener(() => OnButtonMEPClick(ButtonSP));
    }
    public void OnButtonSPClick(Button button)
    {
        SceneManager.LoadScene(2);
    }
    public void OnButtonNPClick(Button button)
    {
        SceneManager.LoadScene(1);
    }
    public void OnButtonMEPClick(Button button)
    {
        SceneManager.LoadScene(3);
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.anyKeyDown)
        {
            // Times are in milliseconds, so a press within 300 ms of the last accepted one is
            // ignored.
            if (Time.time * 1000 - CurrentTime > cooldown)
            {
                CurrentTime = Time.time * 1000;
                // Stops on the last panel: with three panels, two presses reach index 2 and later
                // presses do nothing.
                if (iterator < gameObjects.Length - 1)
                {
                    gameObjects[iterator++].SetActive(false);
                    gameObjects[iterator].SetActive(true);
                }
            }
        }
    }
}
