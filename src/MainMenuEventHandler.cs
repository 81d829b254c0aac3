/*
 * Plays menu music on start; Play switches to game music and advances GameManager to the next
 * level.
 */
using UnityEngine;

public class MainMenuEventHandler : MonoBehaviour {
    public MusicManager musicManager;

    private void Play() {
        musicManager.PlayGameMusic();
        GameManager.LoadNextLevel();
    }

    private void Start() {
        musicManager.PlayMenuMusic();
    }
}
