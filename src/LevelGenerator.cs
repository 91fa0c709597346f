/*
 * Builds the playable level from a prefab. Awake loads the selected bowl and picks a background
 * from the level number. Start reads GameController.currentLevel and, for levels up to 300, calls
 * GenerateLevel. GenerateLevel picks the piece theme, instantiates the level prefab and swaps its
 * marker children for pooled pieces from LevelPieceGenerator. It then places the bowl and base and
 * loads per-level settings from LevelXmlParser on the "Ad Manager" object. When a level has a time
 * limit, a coroutine counts down and finishes the level, and StopTimer cancels it. Update checks
 * once a second how far the bowl sits above the base to hide the banner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LevelGenerator : MonoBehaviour {

    public Sprite[] backgroundSprites;
    public Color[] backgroundColors;

    public Transform background;
    public Transform pauseBackground;
    public Transform tappingEggBackground;
    [SerializeField]
    public Transform levelEndTransform;
    public Transform levelStartTransform;
    public Transform basePart;

    public Transform staticLevelsParent;

    private GameObject subLevelPart;
    public GameObject bowl;
    public GameObject bowlParent;

    private int currentLevel;
    /// <summary>
    /// Static and read in Awake, so it must be set before this scene loads.
    /// </summary>
    public static BowlTypes bowlType;

    public int[] levelStars;
    private bool levelAutoHitActive;
    private int levelGemCount;

    [HideInInspector]
    public GameObject LevelPropertiesController;
    /// <summary>
    /// Seconds left, loaded from the level data. StopTimer sets it to -1.
    /// </summary>
    public int timer;
    /// <summary>
    /// Gathers frame time so the banner check in Update runs about once per second.
    /// </summary>
    private float bannerTimer;
    private Coroutine timerCoroutine;

    void Awake()
    {
        // The level parser components live on this named object, so it must exist in the scene.
        LevelPropertiesController = GameObject.Find("Ad Manager");

        // Turns a bowl name such as "Bowl3" into "Bowl 3", which is how the resources under
        // "Bowls/" are named.
        string bowlName = bowlType.ToString().Insert(4, " ");
        bowl = Instantiate(Resources.Load("Bowls/" + bowlName)) as GameObject;
        bowl.transform.SetParent(bowlParent.transform);
        SetLevelBackground();
    }
    // Use this for initialization
    void Start () {
        currentLevel = GameController.currentLevel;
        // Levels above 300 get no level built here.
        if( currentLevel <= 300)
        {
            GenerateLevel();
        }
        // The banner starts visible. Only Update sets it hidden afterwards.
        AdmostController.instance.hideBanner = false;
        
    }
	
	// Update is called once per frame
	void Update () {
        bannerTimer += Time.deltaTime;
        if(bannerTimer >= 1f)
        {
            bannerTimer = 0f;
            // Once the bowl is 4.5 units or less above the base, the banner is hidden. Nothing in
            // this class shows it again.
            if (bowl.transform.position.y - basePart.position.y <= 4.5f)
                AdmostController.instance.hideBanner = true;
            Debug.Log(bowl.transform.position.y - basePart.position.y);
        }
    }


    public void GenerateLevel()
    {
        // The level prefab is placed at levelEndTransform, so resetting it to the start anchors
        // each new level at the same spot.
        levelEndTransform.position = levelStartTransform.position;
        // Must run before SetStaticLevel so that pooled pieces take the chosen theme.
        SetPieceType();
        SetStaticLevel();

        
        // The level prefab relies on fixed child indices: child 1 holds the wall, wind and pin
        // markers and the end position, child 2 the bowl spawn, child 3 the base, and child 4 the
        // piece markers.
        bowl.transform.position = subLevelPart.transform.GetChild(2).position;
        bowl.GetComponent<BowlController>().PrepareUnitObjects();

        basePart.position = subLevelPart.transform.GetChild(3).position;
        // Only the base's height comes from the prefab. Its x is forced to 0.
        basePart.position = new Vector3(0, basePart.position.y, basePart.position.z);

        // By now levelEndTransform holds the level prefab's child 1 position, set in
        // SetStaticLevel.
        GameObject.Find("BackgroundMain").transform.position = new Vector3(0, levelEndTransform.position.y, 0);
        GameObject.Find("BackgroundMain").GetComponent<BackgroundController>().targetPosY = levelStartTransform.position.y + 5;
        GameObject.Find("BackgroundMain").GetComponent<BackgroundController>().SetSize();

        // Must come before the timer check, because it loads the level's timer value.
        GetLevelProperties();
        // DifficultyManager's counters are static. Ten or more wins with no fails sets the game to
        // hardest. Ten or more wins with 1 to 3 fails makes it easier, for example 12 wins and 2
        // fails. Any other case leaves difficulty unchanged.
        if (DifficultyManager.winCount >= 10 && DifficultyManager.failCount == 0)
        {
            GetComponent<DifficultyManager>().SetGameHardest();
        }
        else if(DifficultyManager.winCount >= 10 && DifficultyManager.failCount < 4)
        {
            GetComponent<DifficultyManager>().SetGameEasier();
        }
        

        if (timer > 0)
        {
            // The handle is kept so that StopTimer can stop this coroutine.
            timerCoroutine = StartCoroutine(Timer());
        }
    }
    private void GetLevelProperties()
    {
        // The parser uses 0-based indices, so level 1 reads entry 0.
        levelGemCount = LevelPropertiesController.GetComponent<LevelXmlParser>().GetLevelGemCount(currentLevel - 1);
        GetComponent<GemSpawner>().SpawnGem(levelGemCount);


        levelAutoHitActive = LevelPropertiesController.GetComponent<LevelXmlParser>().GetLevelAutoHit(currentLevel-1);
        GetComponent<InputController>().levelAutoHitActive = levelAutoHitActive;
        // AutoHit and its hand are turned off only when the level lacks auto hit. Otherwise they
        // stay as the scene set them.
        if (!levelAutoHitActive)
        {
            GetComponent<AutoHit>().enabled = false;
            GetComponent<AutoHit>().autoHand.SetActive(false);
        }

        levelStars = LevelPropertiesController.GetComponent<LevelXmlParser>().GetLevelStars(currentLevel-1);

        // Any fraction in the stored time is dropped by the int cast.
        timer = (int)LevelPropertiesController.GetComponent<LevelXmlParser>().GetLevelTimer(currentLevel-1);

        GameSceneUIManager.instance.ShowRequiredChicksForStar();
    }
    void SetStaticLevel()
    {
        subLevelPart = GetLevelStatic(currentLevel);
        subLevelPart.transform.position = levelEndTransform.position;

        // Each marker under child 4 names a pooled piece by its PieceID. The piece copies the
        // marker's world position, rotation and scale, and the marker itself stays in place.
        for (int i = 0; i < subLevelPart.transform.GetChild(4).childCount; i++)
        {
          GameObject piece =  LevelPieceGenerator.instance.GetPiece((uint)subLevelPart.transform.GetChild(4).GetChild(i).GetComponent<PieceID>().id);
            piece.transform.position = subLevelPart.transform.GetChild(4).GetChild(i).position;
            piece.transform.eulerAngles = subLevelPart.transform.GetChild(4).GetChild(i).eulerAngles;
            piece.transform.localScale = subLevelPart.transform.GetChild(4).GetChild(i).localScale;
        }
        // Markers under child 1/child 0 come in three groups: 0 holds walls, 1 holds wind
        // generators and 2 holds pins.
        for (int i = 0; i < subLevelPart.transform.GetChild(1).GetChild(0).GetChild(0).childCount; i++)
        {
            GameObject wallMarker = subLevelPart.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(i).gameObject;

            GameObject piece = LevelPieceGenerator.instance.GetWall();
            piece.transform.position = wallMarker.transform.position;
            piece.transform.eulerAngles = wallMarker.transform.eulerAngles;
            piece.transform.localScale = wallMarker.transform.localScale;
        }
        for (int i = 0; i < subLevelPart.transform.GetChild(1).GetChild(0).GetChild(1).childCount; i++)
        {
            GameObject windMarker = subLevelPart.transform.GetChild(1).GetChild(0).GetChild(1).GetChild(i).gameObject;

            GameObject piece = LevelPieceGenerator.instance.GetWindGenerator();
            // The marker's wind settings are copied onto the pooled WindEffector before it is
            // placed.
            piece.gameObject.GetComponent<WindEffector>().isManuel = windMarker.GetComponent<WindProperties>().isManuel;
            piece.gameObject.GetComponent<WindEffector>().isActive = windMarker.GetComponent<WindProperties>().isActive;
            piece.gameObject.GetComponent<WindEffector>().finalSpeed = windMarker.GetComponent<WindProperties>().finalSpeed;          
            piece.gameObject.GetComponent<WindEffector>().period = windMarker.GetComponent<WindProperties>().period;
            // A mirrored marker (negative x scale) shifts the piece 0.11 units left, and any other
            // marker shifts it 0.01 units right. A marker at x = 2 yields 1.89 or 2.01.
            if (windMarker.transform.localScale.x < 0)
            {
                piece.transform.position = new Vector3(windMarker.transform.position.x - 0.11f, windMarker.transform.position.y, windMarker.transform.position.z);
            }
            else
            {
                piece.transform.position = new Vector3(windMarker.transform.position.x + 0.01f, windMarker.transform.position.y, windMarker.transform.position.z);
            }
            piece.transform.eulerAngles = windMarker.transform.eulerAngles;
            piece.transform.localScale = windMarker.transform.localScale;
        }
        for (int i = 0; i < subLevelPart.transform.GetChild(1).GetChild(0).GetChild(2).childCount; i++)
        {
            GameObject pinMarker = subLevelPart.transform.GetChild(1).GetChild(0).GetChild(2).GetChild(i).gameObject;
            GameObject piece = LevelPieceGenerator.instance.GetPin();
            piece.transform.position = pinMarker.transform.position;
            piece.transform.eulerAngles = pinMarker.transform.eulerAngles;
            piece.transform.localScale = pinMarker.transform.localScale;
        }

        // The Vector2 parameter drops z, so the end marker is set with z = 0.
        UpdateLevelEndTransform(subLevelPart.transform.GetChild(1).position);

        Camera.main.gameObject.transform.GetChild(0).gameObject.SetActive(true);
    }

    public GameObject GetLevelStatic(int staticLevelIndex)
    {
        // The prefab is looked up by level number. Level 12 loads "Level 12".
        GameObject lvl = Instantiate(Resources.Load("LevelDesignElements/StaticLevels/Level " + staticLevelIndex)) as GameObject;
        lvl.transform.SetParent(staticLevelsParent);
        return lvl;
    }
    void UpdateLevelEndTransform(Vector2 newLevelEndPosition)
    {
        levelEndTransform.position = newLevelEndPosition;
    }
    /// <summary>
    /// Hands a piece back to the LevelPieceGenerator pool.
    /// </summary>
    public void HidePieceObject(GameObject piece)
    {
        LevelPieceGenerator.instance.ResetAPiece(piece);
    }
    void SetLevelBackground()
    {
        // Seeding with the level number makes a level pick the same background each time.
        // Next(0,4) returns 0 to 3, so both arrays need at least four entries.
        System.Random rnd = new System.Random(GameController.currentLevel);
        int index = rnd.Next(0,4);
        background.GetComponent<SpriteRenderer>().sprite = backgroundSprites[index];
        pauseBackground.GetComponent<UnityEngine.UI.Image>().sprite = backgroundSprites[index];
        tappingEggBackground.GetComponent<SpriteRenderer>().sprite = backgroundSprites[index];
        Camera.main.GetComponent<Camera>().backgroundColor = backgroundColors[index];
    }
    void SetPieceType()
    {
        // Themes cycle every 10 levels over four types. Level 25 gives (24 % 40) / 10 = 2, which
        // is ice, and level 41 returns to type 0.
        int type = ((currentLevel -1) % 40) / 10;

        // The particle prefab is named after the theme number. Its first five children fill
        // hitParticle slots 0 to 4.
        GameObject ParticleObj = Instantiate(Resources.Load<GameObject>("LevelDesignElements/HitParticleEffects/" + type.ToString()));
        for (int i = 0; i < 5; i++)
        {
            GetComponent<InputController>().hitParticle[i] = ParticleObj.transform.GetChild(i).GetComponent<ParticleSystem>();
        }
        
        switch (type) 
        {
            case 0:
                LevelPieceGenerator.instance.SetPieceSpriteTypeAndContainer(PieceSpriteType.wooden);
                break;

            case 1:
                LevelPieceGenerator.instance.SetPieceSpriteTypeAndContainer(PieceSpriteType.lego);
                break;
            case 2:
                LevelPieceGenerator.instance.SetPieceSpriteTypeAndContainer(PieceSpriteType.ice);
                break;
            case 3:
                LevelPieceGenerator.instance.SetPieceSpriteTypeAndContainer(PieceSpriteType.rock);
                break;
        }
        
    }

    private IEnumerator Timer()
    {
        // For example, 75 seconds displays as "01:15".
        int minutes = timer / 60;
        int seconds = timer % 60;
        string timeString = minutes.ToString().PadLeft(2, '0') + ":" + seconds.ToString().PadLeft(2, '0');
        bool shakeStart = false;
        GetComponent<GameSceneUIManager>().wrapperTimeInGame.SetActive(true);
        GetComponent<GameSceneUIManager>().DisplayRemainingTime(timeString);

        // Each pass waits one second, counts down, redraws the time and punches its scale.
        while (timer > 0)
        {
            yield return new WaitForSeconds(1);
            timer--;
            minutes = timer / 60;
            seconds = timer % 60;
            timeString = minutes.ToString().PadLeft(2, '0') + ":" + seconds.ToString().PadLeft(2, '0');
            GetComponent<GameSceneUIManager>().DisplayRemainingTime(timeString);

            GetComponent<GameSceneUIManager>().wrapperTimeInGame.transform.GetChild(1).DOPunchScale(Vector2.one*0.1f,0.25f,10,1);


            // shakeStart ensures the shake starts only once, at the first tick with 1 to 5 seconds
            // left.
            if (!shakeStart && timer != 0 && timer <= 5)
            {
                GetComponent<GameSceneUIManager>().ShakeTimer();
                shakeStart = true;

            }
            else if (timer == 0)
            {
                // Running tweens are killed so the shrink does not fight the punch. The 0.5 s wait
                // lets the shrink play before the level finishes as timed out, and the loop then
                // exits because timer is 0.
                GetComponent<GameSceneUIManager>().wrapperTimeInGame.transform.DOKill();
                GetComponent<GameSceneUIManager>().wrapperTimeInGame.transform.DOScale(Vector2.zero, 0.5f).SetEase(Ease.OutBack);

                GameController.instance.timeOver = true;


                yield return new WaitForSeconds(0.5f);
                GetComponent<GameController>().LevelFinishEvents(true);
            }
        }

    }
    public void StopTimer()
    {
        // Setting -1 ends the countdown loop's condition. The null check covers levels where no
        // timer was started.
        timer = -1;
        if (timerCoroutine != null)
            StopCoroutine(timerCoroutine);

        GetComponent<GameSceneUIManager>().wrapperTimeInGame.transform.DOKill();
        GetComponent<GameSceneUIManager>().wrapperTimeInGame.transform.DOScale(Vector2.zero, 0.5f).SetEase(Ease.OutBack); ;

    }
}
