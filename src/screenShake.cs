/*
 * Shakes this object around the position it had at Start. Shake sets intensity, duration and
 * direction and switches shaking on. Each Update then offsets the position along the direction
 * until the duration runs out, and then snaps it back.
 */
using UnityEngine;

public class screenShake : MonoBehaviour
{
    private Vector3 posOrigin;
    public Vector3 shakeDirection;
    [Range(.1f,1)]
    public float shakeIntensity;
    bool shake;

    public bool testShake;

    public float shakeDuration;

    public bool loop;
    // Start is called before the first frame update
    void Start()
    {
        // Captured once. If the object moves later, shakes still return it to this spot.
        posOrigin = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Triggers one shake with the inspector values, then resets itself.
        if(testShake) {
            Shake(shakeIntensity, shakeDuration, shakeDirection);
            testShake = false;
        }
        if(shake) {
            // Duration drains at a quarter of real time, so a duration of .05 lasts about 0.2
            // seconds.
            shakeDuration -= Time.deltaTime * .25f;
            // With int arguments Random.Range excludes the upper bound and returns -1 or 0. The
            // offset is therefore either minus the direction times intensity, or nothing.
            transform.position = posOrigin + shakeDirection * Random.Range(-1,1) * shakeIntensity;
            if(shakeDuration < 0) {
                transform.position = posOrigin;
                shakeDuration = 0;
                // With loop on, shake stays on and the duration stays below zero, so each frame
                // the offset is undone straight away.
                if(!loop)
                    shake = false;
            }
        }
    }

    public void Shake(float _intensity, float _duration, Vector3 _direction) {
        shakeIntensity = _intensity;
        shakeDuration = _duration;
        shakeDirection = _direction;
        shake = true;
    }
}
