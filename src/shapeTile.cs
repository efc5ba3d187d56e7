/*
 * A pooled tile that drifts sideways across the screen and can be dragged onto a matching
 * shapeSlot. Awake builds its particles and five trail sprites, records the screen edges and input
 * type, then deactivates the tile. spawner places the tile and calls Initiate, which resets its
 * state and picks its shape. Update moves it and handles grabbing, and while it is dragged a
 * sphere cast checks for Connection, Slot and Wheel tags. Each teardown parks the tile at (40,5,0)
 * inactive until the next Initiate. Clicking a bomb calls Explode instead of starting a drag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class shapeTile : MonoBehaviour
{
    public wheel wheelScript;
    public enum Shape { Circle, Triangle, Square, Pentagram, Hexagon}
    public Shape shape;

    public GameObject trailObj;
    public List<trail> trails;
    /// <summary>
    /// Ring index into trails.
    /// </summary>
    int curTrail;
    float trailBuffer;

    public bool destroy;
    /// <summary>
    /// True while the tile is being dragged.
    /// </summary>
    bool active;

    public SpriteRenderer rend;
    public Animator anim;
    public bool connected;

    public bool bomb;
    public AudioClip tileSet;
    public AudioClip tileCrush;

    public AudioClip atomSFX;

    /// <summary>
    /// Set once this drag has filled a slot, so later hits in the same sweep don't score or crash.
    /// </summary>
    bool isSet;

    public SphereCollider col;

    public LayerMask slotMask;

    Vector3 prevPos;
    Vector3 moveDir;

    public GameObject breakParts;
    Transform breakPart;

    public GameObject setParts;
    Transform setPart;

    /// <summary>
    /// 0 reads the mouse, 1 reads the first touch.
    /// </summary>
    int platform;
    /// <summary>
    /// While drifting, this holds the distance moved this frame. After a toss it holds a speed that
    /// decays.
    /// </summary>
    float velocity;
    bool tossed;
    Vector3 tossDir;

    /// <summary>
    /// World x of the screen edges at mid-height. Update uses them to detect when the tile has left
    /// the screen.
    /// </summary>
    float left;
    float right;
    float dir = 1;

    public void Awake() {
        right = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height/2, 0)).x;
        left = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height/2, 0)).x;

        breakPart = Instantiate(breakParts, transform.position, Quaternion.identity).transform;
        breakPart.gameObject.SetActive(false);
        setPart = Instantiate(setParts, transform.position, Quaternion.identity).transform;
        setPart.gameObject.SetActive(false);
        setPart.gameObject.hideFlags = HideFlags.HideInHierarchy;
        // Five trail sprites are made per tile and reused in turn by SpawnTrail.
        for(int i = 0; i < 5; i++)
            trails.Add(Instantiate(trailObj, transform.position, Quaternion.identity).GetComponent<trail>());

        // Android and iPhone players read touch input.
        if(Application.platform == RuntimePlatform.Android && platform != 1)
        {
            platform = 1;
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer && platform != 1)
        {
            platform = 1;
        }
        // Kept inactive until spawner activates it.
        gameObject.SetActive(false);
    }

    public void Initiate() {
        col.enabled = true;
        active = false;
        destroy = false;
        
        anim.Play("tileSpawn");

        // Tiles left of x=0 drift right, the others drift left.
        if(transform.position.x < 0) {
            dir = 1;
        }
        else {
            dir = -1;
        }

        tossed = false;
        float bonus = 0;
        // The bonus applies once the wheel's set tiles reach tiles.Length minus
        // clamp(tiles.Length/2, 1, 3). With 8 wheel tiles that is 8 - 3 = 5.
        if(wheelScript.setTiles >= wheelScript.tiles.Length - Mathf.Clamp(wheelScript.tiles.Length/2, 1, 3))
            bonus = 7.5f;
        // The int roll is 0..99. Values of 83 or more (17%) take a fully random shape, or 90 or
        // more (10%) with the bonus. Every other roll takes a shape from the wheel's unset tiles.
        if(Random.Range(0, 100) >= 82.5f + bonus) {
            if(bomb) {
                rend.sprite = wheelScript.bombSprite;
            }
            else {
                SetShape();
            }
        }
        else {
            CheckWheel();
        }
    }

    public void SetShape() {
        // Picks any allowed shape, 0..allowedTiles-1.
        int shapeIndex = Random.Range(0, wheelScript.allowedTiles);
        
        if(shapeIndex > wheelScript.allowedTiles - 1) {
            shapeIndex = wheelScript.allowedTiles - 1;
        }

        shape = (Shape)shapeIndex;
        rend.sprite = wheelScript.sprites[shapeIndex];
    }

    /// <summary>
    /// Picks among the shapes of wheel tiles that are not set yet, so the tile can fill an open
    /// slot. Repeated shapes are more likely. If every tile is set, the shape and sprite stay as
    /// they were.
    /// </summary>
    public void CheckWheel() {
        if(active)
            return;

        if(bomb) {
            rend.sprite = wheelScript.bombSprite;
        }
        else {
            List<Shape> shapes = new List<Shape>();

            for(int i = 0; i < wheelScript.tiles.Length; i++) {
                if(!wheelScript.tiles[i].set) {
                    shapes.Add(wheelScript.tiles[i].shape);
                }
            }

            if(shapes.Count > 0) {
                int index = Random.Range(0, shapes.Count);
                
                if(index > shapes.Count - 1) {
                    index = shapes.Count - 1;
                }
                shape = shapes[index];
                rend.sprite = wheelScript.sprites[(int)shape];
            }
        }
    }

    /// <summary>
    /// The break particles are pooled and moved here before each show.
    /// </summary>
    public void Break() {
        breakPart.position = transform.position;
        breakPart.gameObject.SetActive(true);
    }

    public void Set() {
        setPart.position = transform.position;
        setPart.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if(active) {
            // The collider is smaller while dragged than while drifting.
            col.radius = .35f;
        }
        else {
            if(col.radius != .55f)
                col.radius = .55f;
        }

        if(!tossed) {
            // Drifts at 3 units per second along dir.
            transform.position += new Vector3(1,0,0) * dir * 3 * Time.deltaTime;
            tossDir = (transform.position - prevPos).normalized;
            velocity = Vector3.Distance(transform.position, prevPos);
        }
        else {
            // After a toss, speed drops by one per second. Below 0.01 the tile is flagged for
            // destruction.
            velocity -= Time.deltaTime;
            transform.position += tossDir * Time.deltaTime * velocity;
            if(velocity <= 0.01f) {
                destroy = true;
                tossed = false;
            }
        }

        // Because && binds tighter than ||, there are three cases: past the edge by 0.2 in its
        // direction of travel, or destroy set while not tossed. Each one explodes the tile,
        // releases the grab and parks it.
        if(dir == 1 && transform.position.x > right+.2f || dir == -1 && transform.position.x < left - .2f || destroy && !tossed) {
            anim.Play("tileExplode");
            wheelScript.main.tileGrabbed = false;
            if(destroy)
                Break();
            destroy = false;
            isSet = false;
            active = false;
            bomb = false;
            
            transform.position = new Vector3(40, 5, 0);
            gameObject.SetActive(false);
        }
        
        //active behavior
        if(active && !destroy) {
            // The tile jumps to the pointer. The sphere cast of radius .3 from the old spot to the
            // new one catches anything the tile passed over during a fast drag.
            Vector3 fromPos = transform.position;
            Vector3 pos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
            if(platform == 1) {
                pos = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
            }
            Vector3 pointer = Camera.main.ScreenToWorldPoint(pos); 
            pointer.z = 0;
            transform.position = pointer;
            Vector3 direction = transform.position - fromPos;

            float distance = Vector3.Distance(fromPos, transform.position);
            RaycastHit[] hits = Physics.SphereCastAll(fromPos, .3f, direction, distance);

            bool crashed = false;

            for(int i = 0; i < hits.Length; i++) {
                if(hits[i].transform.tag == "Connection") {
                    connected = true;
                }
                if(hits[i].transform.tag == "Slot") {
                    shapeSlot slot = hits[i].transform.GetComponent<shapeSlot>();
                    // A match needs the same shape, no earlier match in this drag, and a free
                    // slot. It scores, raises the static difficulty by .05 and cuts timeBuffer by
                    // .01, not below 0.
                    if(shape == slot.shape && !isSet && !slot.set) {
                        isSet = true;
                        gameManager.difficulty += .05f;
                        wheelScript.bonusEnd = false;
                        wheelScript.main.PlaySFX(tileSet);
                        wheelScript.Ring();
                        wheelScript.setTiles++;
                        wheelScript.main.score++;
                        wheelScript.main.timeBuffer -= .01f;
                        wheelScript.main.scoreAnim.Play("getPoint");
                        if(wheelScript.main.timeBuffer < 0)
                            wheelScript.main.timeBuffer = 0;
                        slot.rend.sprite = null;
                        slot.set = true;
                        slot.fillBuffer = 0;
                        destroy = true;
                        transform.position = hits[i].point;
                        Set();
                    }
                    // A wrong-shape slot or the wheel itself destroys the tile at the hit point
                    // and marks it crashed.
                    if(shape != slot.shape && !isSet && !destroy) {
                        destroy = true;
                        transform.position = hits[i].point;
                        crashed = true;
                    }
                }
                if(hits[i].transform.tag == "Wheel" && !isSet && !destroy) {
                    destroy = true;
                    transform.position = hits[i].point;
                    crashed = true;
                }
            }
            // If a match happened in the same sweep, the crash is ignored: no shake, break or
            // crush sound.
            if(crashed && isSet) {
                crashed = false;
            }
            if(crashed && !isSet) {
                wheelScript.main.shakeScript.Shake(.1f, .05f, Vector3.one);
                // The break particles are turned by last frame's movement vector, used as Euler
                // angles.
                breakPart.eulerAngles = moveDir;
                Break();
                wheelScript.main.PlaySFX(tileCrush);
            }
            // Releasing the button or touch ends the drag and removes the tile.
            if(platform == 0 && Input.GetMouseButtonUp(0) || platform == 1 && Input.GetTouch(0).phase == TouchPhase.Ended) {
                tossed = true;
                destroy = true;
            }
            if(destroy) {
                col.enabled = false;
                anim.Play("tileExplode");
                // Only tosses and crashes show break particles. A match already showed the set
                // particles.
                if(tossed || crashed)
                    Break();
                wheelScript.main.tileGrabbed = false;
                destroy = false;
                isSet = false;
                active = false;
                bomb = false;
                System.GC.Collect();
                transform.position = new Vector3(40, 5, 0);
                gameObject.SetActive(false);
            }
        }else if(platform == 0 && Input.GetMouseButtonDown(0) || platform == 1 && Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) {
            // Only one tile can be grabbed at a time, through main.tileGrabbed.
            if(!wheelScript.main.tileGrabbed) {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit[] hits = Physics.RaycastAll(ray, 100);
                for(int i = 0; i < hits.Length; i++) {
                    if(hits[i].transform == transform) {
                        wheelScript.main.tileGrabbed = true;
                        // Normal tiles start dragging unless the wheel has locked bombs. A bomb
                        // tile explodes on click instead.
                        if(!wheelScript.bombLocked && !bomb) {
                            active = true;
                        }
                        if(!destroy && bomb && !wheelScript.bombLocked) {
                            wheelScript.main.PlaySFX(atomSFX);
                            destroy = true;
                            Explode();
                        }
                        if(active) {
                            // Replays the spawn animation from 20% to show the tile was picked up.
                            anim.Play("tileSpawn", -1, .2f);
                        }
                    }
                }
            }
        }

        // About ten ghosts a second; each fades in about half a second, so five are enough.
        trailBuffer += Time.deltaTime * 10;
        if(trailBuffer > 1) {
            trailBuffer = 0;
            SpawnTrail();
        }

        moveDir = (transform.position - prevPos);
        prevPos = transform.position;
    }

    /// <summary>
    /// Reuses the five trails in a ring. Each copy takes the current sprite and position at alpha
    /// .4 and fades out by itself.
    /// </summary>
    public void SpawnTrail() {
        if(destroy)
            return;

        trails[curTrail].rend.sprite = rend.sprite;
        trails[curTrail].transform.position = transform.position;
        trails[curTrail].rend.color = new Color(1,1,1,.4f);
        Debug.Log("Spawn- " +  curTrail);
        curTrail++;
        if(curTrail > trails.Count - 1) {
            curTrail = 0;
        }
    }

    /// <summary>
    /// Locks bombs on the wheel and starts a weak, long shake. At the quarter-rate drain, a .95
    /// duration lasts about 3.8 seconds.
    /// </summary>
    public void Explode() {
        wheelScript.bombLocked = true;
        wheelScript.bombBuffer = 1;
        wheelScript.main.shakeScript.Shake(.05f, .95f, Vector3.one);
        destroy = true;
        wheelScript.main.tileGrabbed = false;
    }
}
