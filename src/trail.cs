/*
 * A fading ghost sprite that shapeTile places and tints. Update fades it and parks it off to the
 * side once it is fully transparent.
 */
using UnityEngine;

public class trail : MonoBehaviour
{
    public shapeTile main;
    public SpriteRenderer rend;


    private void Awake() {
        gameObject.hideFlags = HideFlags.HideInHierarchy;
        rend = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Alpha falls by .85 per second, so a start of .4 is gone in about 0.47 seconds.
        rend.color -= new Color(0,0,0,1) * .85f* Time.deltaTime;
        if(rend.color.a <= 0) {
            rend.color = new Color(1,1,1,0);
            transform.position = new Vector3(10, 0,0);
        }
    }
}
