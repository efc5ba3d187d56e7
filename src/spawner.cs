/*
 * Keeps a pool of ten tiles and sends them out one at a time, at a rate set by difficulty, level
 * and the wheel's speedBoost. It is paired with the spawner in other: it avoids spawning a bomb
 * when other has one flagged, and it can reset other's timer to spread spawns out. Spawning pauses
 * while the tutorial or a transition is showing.
 */
using System.Collections.Generic;
using UnityEngine;

public class spawner : MonoBehaviour
{
    public GameObject tile;
    public GameObject bombObj;

    float spawnBuffer;
    public float spawnSpeed;

    public spawner other;

    public wheel wheelScript;
    bool spawnBomb;
    public List<shapeTile> tiles;
    int curTile;

    float right;
    float left;
    

    // Start is called before the first frame update
    void Start()
    {
        // Starting at 1 makes the first tile appear on the first frame that isn't paused.
        spawnBuffer = 1;
        GenerateTiles();

        right = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height/2, 0)).x;
        left = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height/2, 0)).x;
    }

    // Update is called once per frame
    void Update()
    {
        if(!wheelScript.main.tutorialScript.tutorialRoot.activeSelf && !wheelScript.main.transition.activeSelf)
            spawnBuffer += Time.deltaTime * 40 * Mathf.Clamp((Random.Range(.25f, .55f) * .5f*spawnSpeed) * ((gameManager.difficulty * 2 + (wheelScript.main.curLevel-1)*2.5f + wheelScript.speedBoost * 1f) * .2f), .012f, .024f);
        if(spawnBuffer > 1) {
            // The int roll is 0..99. At speedBoost 1, rolls above 87.5 (88..99, 12%) flag a bomb.
            // A speedBoost of 0 never spawns one, because of the check below.
            float ran = Random.Range(0, 100);
            spawnBomb = false;
            if(ran > 95 - wheelScript.speedBoost * 7.5f && !other.spawnBomb)
                spawnBomb = true;

            if(spawnBomb && wheelScript.speedBoost != 0) {
                Transform tileTransform = tiles[curTile].transform;
                // shapeTile clears bomb when the tile is removed.
                tiles[curTile].bomb = true;
                float offset = left;
                // Rolls of 51..99 start the tile at the right edge, the rest at the left.
                if(Random.Range(0,100) > 50) {
                    offset = right;
                }
                if(Random.Range(0, 100) < 70 && !spawnBomb) {
                    other.spawnBuffer = 0;
                }
                tileTransform.position = transform.position + new Vector3(offset, Random.Range(.6f,-.3f),0);
                // The spawn height is capped at y 4.24.
                if(tileTransform.position.y > 4.24f) {
                    tileTransform.position = new Vector3(tileTransform.position.x, 4.24f, 0);
                }            
                // The position is set before Initiate, because Initiate uses x to choose the drift
                // direction.
                tiles[curTile].Initiate();
                tileTransform.gameObject.SetActive(true);
                tiles[curTile].col.enabled = true;
            }
            else {
                Transform tileTransform = tiles[curTile].transform;
                float offset = left;
                if(Random.Range(0,100) > 50) {
                    offset = right;
                }
                if(Random.Range(0, 100) < 70 && !spawnBomb) {
                    other.spawnBuffer = 0;
                }
                tileTransform.position = transform.position + new Vector3(offset, Random.Range(-.6f,.3f),0);
                if(tileTransform.position.y > 4.24f) {
                    tileTransform.position = new Vector3(tileTransform.position.x, 4.24f, 0);
                }            
                tiles[curTile].Initiate();
                tileTransform.gameObject.SetActive(true);
                tiles[curTile].col.enabled = true;
            }
            // Tiles are reused round-robin through the pool of ten.
            curTile++;
            if(curTile > tiles.Count - 1) {
                curTile = 0;
             }
            spawnBuffer = 0;
        }
    }

    /// <summary>
    /// Builds ten inactive tiles and wires their wheel, collider, animator and renderer. tiles[i]
    /// assumes the list starts empty.
    /// </summary>
    public void GenerateTiles() {
        for(int i = 0; i < 10; i++) {
            GameObject tile = Instantiate(this.tile, transform.position, Quaternion.identity);
            tile.SetActive(false);
            tiles.Add(tile.GetComponent<shapeTile>());
            tiles[i].wheelScript = wheelScript;
            tiles[i].col = tile.GetComponent<SphereCollider>();
            tiles[i].anim = tile.GetComponent<Animator>();
            tiles[i].rend = tile.GetComponent<SpriteRenderer>();
        }
    }
}
