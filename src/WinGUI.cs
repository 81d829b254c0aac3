/*
 * Immediate-mode win box whose Restart button loads build scene 0 and leaves GameManager's level
 * counter unchanged.
 */
using UnityEngine;

public class WinGUI : MonoBehaviour {
    private void OnGUI() {
        GUI.Box(new Rect(10, 10, 100, 90), "You Win!");
        if (GUI.Button(new Rect(20, 40, 80, 20), "Restart")) {
            Application.LoadLevel(0);
        }
    }
}
