using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drops a translucent copy of the splash tile image at its current position.
/// </summary>
public class splashTile : MonoBehaviour
{
    public Image tile;
    public GameObject tileTrail;
    float spawnBuffer;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        spawnBuffer += Time.deltaTime * 10;
        if(spawnBuffer > 1)
            SpawnTile();
    }

    private void SpawnTile() {
        Image copy = Instantiate(tileTrail, transform.position, Quaternion.identity).GetComponent<Image>();
        copy.sprite = tile.sprite;
        spawnBuffer = 0;
    }
}
