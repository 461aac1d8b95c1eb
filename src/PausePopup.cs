/*
 * Pauses the game while this popup is open and resumes it when the popup closes or when the player
 * leaves for the Start scene.
 */
using UnityEngine.SceneManagement;

public class PausePopup : PopupBase
{
    protected override void OnShow() {
        base.OnShow();
        // Runs only after the show animation completes, so time stops after the popup has finished
        // scaling in.
        UnityEngine.Time.timeScale = 0;
    }

    protected override void OnClose() {
        base.OnClose();
        UnityEngine.Time.timeScale = 1;
    }
    public void ExitScene() {
        // timeScale is not reset by loading a scene, so it is restored before the load.
        UnityEngine.Time.timeScale = 1;
        SceneManager.LoadScene("Start");
    }
}
