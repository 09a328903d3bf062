/*
 * Makes an object bob up and down around its start position with a random phase.
 */
using UnityEngine;

public class PlayerWon_Stars : MonoBehaviour
{
    private float starsMovementOffset;
    private Vector3 startPosition;
    private float starsWaveAmplitude = 0.05f;

    // Use this for initialization
    void Start()
    {
        startPosition = this.transform.position;
        starsMovementOffset = Random.Range(1f, 2f);
    }

    // Update is called once per frame
    void Update()
    {
        // Y offset is sin(phase + time) × 0.05; for phase 1.5 at time 0.07, sin(1.57) ≈ 1 gives
        // +0.05.
        this.transform.position = startPosition + new Vector3(0, Mathf.Sin(starsMovementOffset + Time.time) * starsWaveAmplitude, 0);
    }
}
