/*
 * Plays an AudioClip once from a temporary GameObject made for it, then destroys that object after
 * the source stops, checking once per frame in a coroutine.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (AudioSource))] 
class TempClip : MonoBehaviour {
    private IEnumerator PlayAndDestroyRoutine () {
        AudioSource audio = this.audio;
        audio.Play ();
        do {
            yield return null;
        } while (audio.isPlaying);
        Destroy (this.gameObject);
    }
    
    public static void PlayClipAtPoint (AudioClip clip, Vector3 point, float volume) {
        // A missing clip or non-positive volume returns without creating any object.
        if (!clip || volume <= 0.0F) return;
        var go = new GameObject (clip.name, typeof (TempClip));
        var script = go.GetComponent<TempClip> ();
        var pointSource = script.audio;
        pointSource.clip = clip;
        pointSource.volume = volume;
        script.StartCoroutine (script.PlayAndDestroyRoutine ());
    }
}
