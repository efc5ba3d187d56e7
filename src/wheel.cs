/*
 * Spins the level's wheel and runs its effects. Load picks the wheel for main.curLevel, gathers
 * its first 2 + curLevel child slots into tiles and the static activeTiles, and enables one ring.
 * Update fades the Crack and Bright shader globals after a bomb lock and eases Time.timeScale
 * during a bonus. It awards the bonus once setTiles equals tiles.Length and rotates the transform
 * by difficulty plus speedBoost. Other scripts drive it through setTiles, bonusEnd, bombLocked and
 * bombBuffer.
 */
using UnityEngine;

public class wheel : MonoBehaviour
{

    public gameManager main;

    public Sprite bombSprite;
    public Sprite[] sprites = new Sprite[5];
    public Sprite[] publicSprites = new Sprite[5];
    private float rot;

    public int allowedTiles;

    public static shapeSlot[] activeTiles;

    public shapeSlot[] tiles;
    public GameObject[] wheels;
    public GameObject currentWheel;

    public GameObject ring;

    public bool levelSet;

    public Animator anim;
    public bool bonusEnd;
    public bool bonusActive;
    private float bonusBuffer;
    public GameObject bonusRing;

    public int setTiles;

    public float speedBoost;

    public int ringLevel;
    public GameObject[] rings;

    public bool bombLocked;
    public float bombBuffer;

    public AudioClip bonusSFX;

    public int rotDir;


    // AUDIO MIXER

    public UnityEngine.Audio.AudioMixer mixer;

    // BOMB CRACK SHADER 

    public PostEffect bombCrack;


    void Start()
    {
        // Both fields then refer to the same array object.
        sprites = publicSprites;

        anim.GetComponent<Animator>();
    }

    public void Load()
    {
        currentWheel = wheels[main.curLevel];
        currentWheel.SetActive(true);
        // Level 0 has 2 slots and level 3 has 5; the wheel must have at least that many children.
        tiles = new shapeSlot[2 + main.curLevel];

        // Adds to the shared static value on every call, so calling Load again raises difficulty
        // again.
        gameManager.difficulty += 0.01f * allowedTiles;       

        for (int i = 0; i < 2 + main.curLevel; i++)
        {
            tiles[i] = currentWheel.transform.GetChild(i).GetComponent<shapeSlot>();
        }

        activeTiles = tiles;
        levelSet = true;

        for (int i = 0; i < rings.Length; i++) 
        {
            rings[i].SetActive(false);
        }
        // Exactly one ring stays visible, chosen by ringLevel.
        rings[ringLevel].SetActive(true);

        bonusEnd = true;
        bonusActive = false;
    }

    void Update()
    {

        if (bombLocked == false)
        {
            // Eases Crack toward 0 and snaps it to 0 below 0.05, so the value does not creep on
            // forever.
            Shader.SetGlobalFloat("Crack", Mathf.Lerp(Shader.GetGlobalFloat("Crack"), 0, Time.deltaTime * 2));

            if (Shader.GetGlobalFloat("Crack") <= 0.05f)
            {
                Shader.SetGlobalFloat("Crack", 0);
            }
        }
        else
        {
            Shader.SetGlobalFloat("Crack", 1);

            // Decays at 0.25 per scaled second, so a buffer of 1 holds the lock for about 4
            // seconds.
            bombBuffer -= Time.deltaTime * 0.25f;

            if (bombBuffer < 0)
            {
                bombBuffer = 0;
            }

            Shader.SetGlobalFloat("Bright", bombBuffer);

            if (bombBuffer <= 0)
            {
                bombLocked = false;
            }
        }

        if (bonusActive == true) 
        {
            // Slows time toward 0.3. bonusBuffer grows 1.6 per scaled second, so the slow-down
            // ends after about 0.625 scaled seconds.
            Time.timeScale = Mathf.Lerp(Time.timeScale, 0.3f, 5 * Time.deltaTime);
            bonusBuffer += Time.deltaTime * 1.6f;

            if (bonusBuffer > 1)
            {
                bonusActive = false;
                bonusBuffer = 0;
            }
        }
        else 
        {
            if (Time.timeScale != 1) 
            {
                // When the tutorial has set timeScale to 0, deltaTime is 0 and this lerp leaves it
                // at 0, so the pause holds.
                Time.timeScale = Mathf.Lerp(Time.timeScale, 1, 2.5f * Time.deltaTime);
            }
                
        }

        if (bonusEnd == false) 
        {
            // Acts only once layer 0 has finished its current state and is not blending.
            if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && !anim.IsInTransition(0))
            {
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Base.rippleReturn"))
                {
                    bonusEnd = true;
                    anim.Play("ringIdle");
                    setTiles = 0;     
                }
            }
        }

        if (bonusEnd == true && bonusActive == false)
        {
            bonusRing.SetActive(false);
        }

        if (setTiles == tiles.Length && bonusEnd == false)
        {
            bonusRing.SetActive(false);
            // Turning the ring off first means it is enabled again even if it was already active.
            bonusRing.SetActive(true);

            // At curLevel 3 this adds 11 points.
            main.score += 5 + (2 * main.curLevel);
            bonusEnd = true;
            bonusActive = true;
            setTiles = 0;
            main.PlaySFX(bonusSFX);

            anim.Play("ringIdle");

            // With 5 tiles, timeBuffer drops by 0.05, clamped at 0.
            main.timeBuffer -= 0.01f * tiles.Length;

            if (main.timeBuffer < 0)
            {
                main.timeBuffer = 0;
            }
            

        }

        // At difficulty 1 with no boost, the wheel turns 80 degrees per scaled second; rotDir -1
        // reverses it and 0 stops it.
        rot += Time.deltaTime * ((80 * (gameManager.difficulty + speedBoost)) * rotDir);

        transform.eulerAngles = new Vector3(0, 0, rot);

    }

    public void SetWheel()
    {
        Load();
    }

    public void Ring()
    {
        anim.Play("ripple");
    }
}
