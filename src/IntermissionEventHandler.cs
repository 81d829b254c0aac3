/*
 * Shows the rank stored by the finished level and forwards its buttons to GameManager to advance
 * or replay.
 */
using UnityEngine;

public class IntermissionEventHandler : MonoBehaviour {
    public UILabel scoreLabel;

    private void Start() {
        scoreLabel.text = GameManager.rank;
    }

    public void NextLevel() {
        GameManager.LoadNextLevel();
    }

    public void Retry() {
        GameManager.ResetLevel();
    }
}
