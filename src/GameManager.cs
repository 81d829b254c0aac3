/*
 * Static level sequencer. currentLevel indexes levels, with -1 meaning no level has started yet,
 * and the Level property finds the scene's LevelManager on demand.
 */
using Holoville.HOTween;
using UnityEngine;

public static class GameManager {
    public static string rank;
    public static string[] levels = {
        "CollectionLevel",
        "HungerLevel",
        "Level 1"
    };

    private static int currentLevel = -1;

    private static LevelManager _level;

    public static LevelManager Level {
        get {
            // Unity's null check is also false for a destroyed object, so after a scene load the
            // lookup runs again.
            if (!_level) {
                _level = Object.FindObjectOfType(typeof (LevelManager)) as LevelManager;
            }

            return _level;
        }

        private set {
            _level = value;
        }
    }

    public static void LoadNextLevel() {
        HOTween.Kill();

        // From -1 the first call loads levels[0]; past the last entry it loads "Game Over".
        if (++currentLevel >= levels.Length) {
            Application.LoadLevel("Game Over");
        } else {
            Application.LoadLevel(levels[currentLevel]);
        }
    }

    public static void GameOver() {
        Application.LoadLevel("Game Over");
    }

    public static void ResetGame() {
        currentLevel = -1;
    }

    public static void ResetLevel() {
        if (currentLevel < 0) {
            currentLevel = 0;
        }

        Application.LoadLevel(levels[currentLevel]);
    }

    public static void GoToMenu() {
        Application.LoadLevel("Main Menu");
    }
}
