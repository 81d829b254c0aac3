/*
 * Immediate-mode menu whose Start button calls LoadNextLevel, which from a fresh counter loads the
 * first level.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
    private void OnGUI() {
        GUI.Box(new Rect(10, 10, 100, 90), "Main Menu");
        if (GUI.Button(new Rect(20, 40, 80, 20), "Start")) {
            GameManager.LoadNextLevel();
        }
    }
}
