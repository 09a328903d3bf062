/*
 * Spins its transform around its local Z axis at 40 degrees per second, except while paused.
 */
using UnityEngine;

public class SunBurst : MonoBehaviour {
    private bool isPaused;

    private void Update()
    {
        if (!isPaused)
            transform.Rotate(Vector3.forward * Time.deltaTime * 40);
    }

    public void Pause()
    {
        isPaused = true;
    }

    public void Unpause()
    {
        isPaused = false;
    }
}
