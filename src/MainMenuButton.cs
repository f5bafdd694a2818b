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
        // Enabled before disabling currentPanel, so choosing the panel already open leaves it
        // hidden.
        panels[newPanel].SetActive(true);
        panels[currentPanel].SetActive(false);
        currentPanel = newPanel;
    }
}
