/*
 * A wheel slot that shows a random shape from wheelScript's first allowedTiles sprites. shapeTile
 * compares its own shape with this one and marks the slot set on a match. While set and
 * wheelScript.bonusEnd is true, Update picks a new shape and clears set. LateUpdate keeps the slot
 * upright and pulses its scale.
 */
using UnityEngine;

public class shapeSlot : MonoBehaviour
{
    public shapeTile.Shape shape;
    public float fillBuffer;
    public bool set;

    public SpriteRenderer rend;

    private float scale = 1;
    private float dir = -1;

    public wheel wheelScript;

    // Start is called before the first frame update
    void Start()
    {
        // The int range gives 0..allowedTiles-1. The same index selects both the Shape value and
        // its sprite, so both must be in the same order.
        int shapeIndex = Random.Range(0, wheelScript.allowedTiles);
        rend = GetComponent<SpriteRenderer>();
        shape = (shapeTile.Shape)shapeIndex;
        rend.sprite = wheelScript.sprites[shapeIndex];
    }

    // Update is called once per frame
    void Update()
    {
        if(set && wheelScript.bonusEnd) {
            // fillBuffer is forced above 1, so the refill happens on the same frame.
            fillBuffer = 2;
            if(fillBuffer > 1) {
                int shapeIndex = Random.Range(0, wheelScript.allowedTiles);
                rend = GetComponent<SpriteRenderer>();
                shape = (shapeTile.Shape)shapeIndex;
                rend.sprite = wheelScript.sprites[shapeIndex];
                fillBuffer = 0;
                set = false;
            }
        }
    }

    private void LateUpdate() {
        // Resets world rotation every frame, so the slot stays upright whatever its parent does.
        transform.eulerAngles = Vector3.zero;
        // Scale changes by one unit per second, so a swing between 1 and 0.8 takes about 0.2
        // seconds.
        scale += Time.deltaTime * dir;
        if(scale < .8f)
            dir = 1;
        if(scale > 1)
            dir = -1;
        transform.localScale = Vector3.one * scale;
    }
}
