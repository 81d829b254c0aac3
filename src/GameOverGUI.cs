/*
 * Draws an immediate-mode "Game Over" box whose Restart button loads "Level 1" and resets
 * GameManager's level counter to -1.
 */
using UnityEngine;

public class GameOverGUI : MonoBehaviour {
    private void OnGUI() {
        GUI.Box(
            new Rect(Screen.width/2 - 100, Screen.height/2 - 100, 100, 100),
            "Game Over");
        if (GUI.Button(
                new Rect(Screen.width/2 - 90, Screen.height/2 - 60, 80, 20),
                "Restart")) {
            Application.LoadLevel("Level 1");
            GameManager.ResetGame();
        }
    }
}
