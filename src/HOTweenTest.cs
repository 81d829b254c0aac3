/*
 * Each frame pins the rotation to the fixed euler offset, and a Fire1 press resumes the tween if
 * it is paused.
 */
using Holoville.HOTween;
using UnityEngine;

public class HOTweenTest : MonoBehaviour {
    public Vector3 rotationOffset;
    public AnimationCurve easeCurve;
    
    private Tweener tween;

    private void Update() {
        transform.rotation = Quaternion.Euler(rotationOffset);
        
        if (Input.GetButtonDown("Fire1") && tween.isPaused) {
            tween.Play();
        }
    }
}
