/*
 * Scene-level UI actions for buttons: showing the end-of-game modal, toggling the data panel, and
 * switching or quitting scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    // GameObject references for certain panels that are reference in Inspector
    public GameObject modalPanel;
    public GameObject successPanel;
    public GameObject failPanel;
    public GameObject dataPanel;

    public void ShowModal(bool success)
    {
        AudioManager.StopBGM(false, 2f);

        modalPanel.SetActive(true);
        // The success and fail panels are set to opposite states so only one is visible inside the
        // modal, whichever was shown before.
        if (success)
        {
            AudioManager.PlaySFX("SUCCESS_YIPEE_1");
            successPanel.SetActive(true);
            failPanel.SetActive(false);
        }
        else
        {
            AudioManager.PlaySFX("FAIL_1");
            failPanel.SetActive(true);
            successPanel.SetActive(false);
        }
    }

    public void ToggleDataPanel()
    {
        dataPanel.SetActive(!dataPanel.active);
    }

    public void TitleScreen()
    {
        AudioManager.DisableSoundImmediate();
        AudioManager.EnableSoundImmediate();
        AudioManager.PlaySFX("BEEP_NPC_01");
        // Time.timeScale is global and survives scene loads, so it is reset to 1 before leaving in
        // case it was changed.
        Time.timeScale = 1;
        SceneManager.LoadScene("Title");
    }

    public void LoadMainGame()
    {
        AudioManager.DisableSoundImmediate();
        AudioManager.EnableSoundImmediate();
        AudioManager.PlaySFX("BEEP_NPC_02");
        Time.timeScale = 1;
        SceneManager.LoadScene("Main");
    }

    public void Quit()
    {
        Application.Quit();
    }
}
