using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuButton : MonoBehaviour
{
    public GameObject[] panels;
    int currentPanel = 0;
    public void LoadScene(int index)
    {
        SceneManager.LoadScene(index);
    }

    public void Start()
    {
        // Frees the cursor, which the FPS game may have locked.
        Cursor.lockState = CursorLockMode.None;
    }

    public void SwitchPanel(int newPanel)
    {
        // The open panel is hidden before the chosen one is shown, so choosing the panel already
        // open keeps it shown.
        panels[currentPanel].SetActive(false);
        panels[newPanel].SetActive(true);
        currentPanel = newPanel;
    }
}
