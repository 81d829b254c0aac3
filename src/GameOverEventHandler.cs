/*
 * Fills the end screen's label with a fixed thank-you message; PlayAgain quits the application.
 */
using UnityEngine;

public class GameOverEventHandler : MonoBehaviour {
    public UILabel gameStats;

    private void Start() {
        gameStats.text = "Thanks for Playing!\n" +
                         "Please send feedback to feedback@studio.example";
    }

    public void PlayAgain() {
        Application.Quit();
    }
}
