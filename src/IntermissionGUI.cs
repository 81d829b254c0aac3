/*
 * Immediate-mode intermission box whose button advances to the next level in GameManager's list.
 */
using UnityEngine;

public class IntermissionGUI : MonoBehaviour {
    private void OnGUI() {
        GUI.Box(new Rect(10, 10, 100, 90), "Intermission");
        if (GUI.Button(new Rect(20, 40, 80, 20), "Next Level")) {
            GameManager.LoadNextLevel();
        }
    }
}
