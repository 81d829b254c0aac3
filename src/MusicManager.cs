/*
 * Keeps one audio source alive across scene loads, playing either the menu song or the game songs
 * in order.
 */
using UnityEngine;

[RequireComponent(typeof (AudioSource))]
public class MusicManager : MonoBehaviour {
    public AudioClip menuSong;
    public AudioClip[] songs;

    private AudioSource _musicPlayer;
    private float _timer;

    private int _currentSongIndex;
    private bool playingGameMusic;

    private void Start() {
        DontDestroyOnLoad(gameObject);

        _musicPlayer = GetComponent<AudioSource>();
        _musicPlayer.clip = menuSong;
        _musicPlayer.Play();
    }

    private void Update() {
        if (playingGameMusic) {
            // Uses scaled time, so the timer stalls while the game is paused at timeScale 0.
            _timer += Time.deltaTime;

            // Switches songs once the elapsed time reaches the clip length; the index wraps from
            // the last song back to 0.
            if (_timer >= _musicPlayer.clip.length) {
                _currentSongIndex++;

                if (_currentSongIndex == songs.Length) {
                    _currentSongIndex = 0;
                }

                _musicPlayer.Stop();
                _musicPlayer.clip = songs[_currentSongIndex];
                _musicPlayer.Play();

                _timer = 0;
            }
        }
    }

    public void PlayMenuMusic() {
        // Fetched here too because this can be called before this object's Start has run.
        if (!_musicPlayer) {
            _musicPlayer = GetComponent<AudioSource>();
        }

        _musicPlayer.Stop();
        _musicPlayer.clip = menuSong;
        _musicPlayer.Play();

        _timer = 0f;
        // Stops Update from cycling through the game songs.
        playingGameMusic = false;
    }

    public void PlayGameMusic() {     
        _musicPlayer.Stop();
        // Always starts from the first song, and the next switch goes on to the second.
        _currentSongIndex = 0;
        _musicPlayer.clip = songs[0];
        _musicPlayer.Play();

        playingGameMusic = true;
    }
}
