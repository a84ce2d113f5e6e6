/*
 * Runs one level's HUD and round flow. Start sizes the GUI from the screen, caches the
 * end-of-round dialog, loads the sound setting and this level's records, and sends "MakeStart1" to
 * the "Scripts" object. Update drives a RunStep state machine: a short start sequence enables
 * play, and once the static FinalFlag becomes 1 or 2 it waits, then shows the game-over or
 * completion dialog. While playing, OnGUI draws the scoreboard and buttons and forwards clicks on
 * objects named with a leading 'F' to "Scripts". Buttons and Escape only set SelMenuFunction,
 * which Update turns into a scene load.
 */
using UnityEngine;
using UnityEngine.UI;


using GoogleMobileAds.Api;

public static class RendererExtensions
{
    /// <summary>
    /// Tests the renderer's axis-aligned world bounds against the camera's frustum planes, so a
    /// renderer hidden behind other objects still counts as visible.
    /// </summary>
    public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
    {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
        return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
    }
}

public class PlayScript : MonoBehaviour
{
    public GUISkin skin;
    public GUISkin SkinGameOver;

    public Texture2D myGUI_Play;
    public Texture2D myGUI_Home;
    public Texture2D myGUI_SoundOn;
    public Texture2D myGUI_SoundOff;
    public Texture2D myGUI_ScoreBoard;

    private GUIStyle gsPlay = new GUIStyle();
    private GUIStyle gsHome = new GUIStyle();
    private GUIStyle gsSoundOn = new GUIStyle();
    private GUIStyle gsSoundOff = new GUIStyle();
    private GUIStyle gsScoreBoard = new GUIStyle();

    private GameObject CubeManager;
    private GameObject manager;
    private float GuiScoreBoardStartX;
    private float GuiScoreBoardStartY;
    private float GuiScoreBoardWidth;
    private float GuiScoreBoardHeight;

    private float GuiPlayWidth;
    private float GuiPlayHeight;


    private float[] GuiHomeStartX = new float[2];
    private float[] GuiHomeStartY = new float[2];
    private float[] GuiHomeWidth = new float[2];
    private float[] GuiHomeHeight = new float[2];
    private float[] GuiHomeStepX = new float[2];
    private float[] GuiHomeStepY = new float[2];
    private float[] GuiLabelStartX = new float[6];
    private float[] GuiLabelStartY = new float[6];


    private float RateWH;

    private float DevScale = 1.0f;
    private float DevVScale = 1.0f;

    private float ScaleRateX;
    private float ScaleRateY;


    private Vector3 touchStart;

    /// <summary>
    /// Pending menu action read by Update: 1 loads "MainGame", 3 loads "LevelClassic", 0 means
    /// none.
    /// </summary>
    private int SelMenuFunction;
    private bool QuitMode;
    private bool InternetExistFlag;
    /// <summary>
    /// 0 while playing, 1 once FinalFlag reported 1 (game-over dialog), 2 once it reported 2
    /// (completion dialog).
    /// </summary>
    private int GameOverType;

    private bool StartRunFlag;

    private float KeyBusyTime = 0.5f;



    private GUIStyle smallFont;
    private Quaternion quatAng;

    private int SelLevel0;
    private int SelLevel1;
    /// <summary>
    /// True means sound on; persisted inverted under the "SelSound" key, where 1 means off.
    /// </summary>
    public static bool SelSound;
    /// <summary>
    /// Set when the player toggles sound, so the setting is written only if it changed before
    /// leaving the scene.
    /// </summary>
    private bool SelSetting;

    /// <summary>
    /// Countdown in seconds, decreased each frame by Update while it is not negative; the wait
    /// states poll it.
    /// </summary>
    private float StepCount;
    /// <summary>
    /// Current state of the Update state machine; values with no case leave it idle.
    /// </summary>
    private int RunStep;

    private int RecordWins;
    private int RecordScore;


    public Camera _camPlayer;
    private Ray _ray;
    private RaycastHit _rayhit;
    private float _fDistance = 2000.0f;
    /// <summary>
    /// Cooldown after a successful hit that blocks further raycasts until it runs out.
    /// </summary>
    private float CheckRayTime;

    public static int Scores;
    /// <summary>
    /// Polled by Update: 1 ends the round with the game-over dialog, 2 with the completion dialog;
    /// any nonzero value also stops click raycasts.
    /// </summary>
    public static int FinalFlag;
    public static bool ReadyRunFlag;

    private GameObject FinalGuiDialogObject;
    private GameObject FinalGuiObjComplete;
    private GameObject FinalGuiObjLight;
    private GameObject FinalGuiObjGameOver;
    private Text FinalGuiObjCompleteText;


    void Awake()
    {
       
    }

    void Start()
    {
        // Aspect ratio picks the button layout below: 1024x768 gives 1.33 (narrow branch),
        // 1920x1080 gives 1.78 (wide branch).
        RateWH = (float)Screen.width / Screen.height;

        ScaleRateX = Screen.width / 1920.0f;
        ScaleRateY = Screen.height / 1080.0f;


        SelLevel0 = MenuScript.SelLevel;
        SelLevel1 = SelLevel0 + 1;

        CubeManager = GameObject.Find("Scripts");

        // Label positions are given in a 720x1280 reference layout and scaled by these factors; at
        // 1440 pixels wide DevScale is 2, so the first label sits at x = 150.
        DevScale = Screen.width / 720f;
        DevVScale = Screen.height / 1280f;

        //scoreboard
        gsScoreBoard.normal.background = myGUI_ScoreBoard;

        GuiScoreBoardStartX = 0;
        GuiScoreBoardStartY = 0;
        GuiScoreBoardWidth = Screen.width;
        // Keeps the bar at a 1445:55 width-to-height ratio, so a 1445-pixel-wide screen gets a
        // 55-pixel bar.
        GuiScoreBoardHeight = (GuiScoreBoardWidth / 1445.0f) * 55.0f;

        GuiLabelStartX[0] = 75.0f * DevScale;
        GuiLabelStartY[0] = 1 * DevVScale;
        GuiLabelStartX[1] = 225.0f * DevScale;
        GuiLabelStartY[1] = GuiLabelStartY[0];
        GuiLabelStartX[2] = 375.0f * DevScale;
        GuiLabelStartY[2] = GuiLabelStartY[0];
        GuiLabelStartX[3] = 530.0f * DevScale;
        GuiLabelStartY[3] = GuiLabelStartY[0];

        if(RateWH<1.4)
        {
            // Narrow screens get larger square buttons. At width 1050 the size is 50, home starts
            // at 1050 - 65 = 985, and the sound button 80 pixels further left at 905.
            GuiHomeWidth[0] = Screen.width/21.0f;
            GuiHomeHeight[0] = Screen.width/21.0f;
             
            GuiHomeStepX[0] = -(GuiHomeWidth[0]*1.6f);
            GuiHomeStartX[0] = Screen.width-GuiHomeWidth[0]*1.3f;
            GuiHomeStartY[0] = 2*DevVScale;

            GuiHomeWidth[1] = GuiHomeWidth[0];
            GuiHomeHeight[1] = GuiHomeHeight[0];

            GuiHomeStepX[1] = GuiHomeStepX[0];
            GuiHomeStartX[1] = GuiHomeStartX[0]-GuiHomeWidth[0]*1.6f;
            GuiHomeStartY[1] = GuiHomeStartY[0];

            // Only the narrow layout overrides the main camera's orthographic size; wide screens
            // keep the camera's own value.
            Camera.main.orthographicSize=180;
        }
        else
        {
            GuiHomeWidth[0] = Screen.width/24.0f;
            GuiHomeHeight[0] = Screen.width/24.0f;
             
            GuiHomeStepX[0] = -(GuiHomeWidth[0]*1.8f);
            GuiHomeStartX[0] = Screen.width-GuiHomeWidth[0]*1.3f;
            GuiHomeStartY[0] = 2*DevVScale;

            GuiHomeWidth[1] = GuiHomeWidth[0];
            GuiHomeHeight[1] = GuiHomeHeight[0];

            GuiHomeStepX[1] = GuiHomeStepX[0];
            GuiHomeStartX[1] = GuiHomeStartX[0]-GuiHomeWidth[0]*1.8f;
            GuiHomeStartY[1] = GuiHomeStartY[0];
        }


        //play button
        gsPlay.normal.background = myGUI_Play;
        gsHome.normal.background = myGUI_Home;
        gsSoundOn.normal.background = myGUI_SoundOn;
        gsSoundOff.normal.background = myGUI_SoundOff;

        GuiPlayWidth = Screen.width / 4.0f;
        GuiPlayHeight = Screen.width / 4.0f;

        smallFont = new GUIStyle();
        smallFont.normal.textColor = new Color(0.8f, 0.8f, 0.8f, 0.8f);
        // Font size is 22 at the 720-pixel reference width and scales with screen width.
        smallFont.fontSize = (int)(22.0f * DevScale);

		// Must run before Update can show an end dialog, because the Show methods use the objects
		// it caches.
		InitGuiGameFinal ();

        SelLevel0 = MenuScript.SelLevel;
        SelLevel1 = SelLevel0 + 1;

        InternetExistFlag = MenuScript.InternetExistFlag;

		ReadSetting();
		// SelLevel0 indexes the record arrays, while SelLevel1 is the one-based number shown on
		// the HUD.
		ReadRecord (SelLevel0);

		QuitMode = false;

        GameOverType = 0;
        FinalFlag = 0;

        ReadyRunFlag = false;
        // DontRequireReceiver means no error is raised if nothing on "Scripts" handles the
        // message.
        CubeManager.SendMessage("MakeStart1", string.Empty, SendMessageOptions.DontRequireReceiver);
        // Starts the start sequence: 1000, 1006 and 1007 run on successive frames, and 1007 sets
        // StartRunFlag.
        RunStep = 1000;


    }

    void Update()
    {
        // The end is detected only once: after GameOverType becomes nonzero this block is skipped,
        // and the return leaves the rest of that frame untouched.
        if (GameOverType == 0 && StartRunFlag)
        {
            if (FinalFlag == 1)
            {
                GameOverType = 1;
                RunStep = 10000;
                return;
            }

            if (FinalFlag == 2)
            {
                GameOverType = 2;
                RunStep = 11000;
                return;
            }
        }

        if(CheckRayTime >0)
        {
            CheckRayTime -= Time.deltaTime;
        }

        if (KeyBusyTime >= 0)
        {
            KeyBusyTime -= Time.deltaTime;
        }

        // Scene changes happen here rather than inside OnGUI, and the sound setting is saved just
        // before leaving.
        if (SelMenuFunction > 0)
        {

            switch (SelMenuFunction)
            {
                case 1:
                    SelMenuFunction = 0;
                    KeyBusyTime = 0.5f;
                    QuitMode = true;
                    if (SelSetting)
                    {
                        WriteSetting();
                    }
                    Application.LoadLevel("MainGame");
                    break;
                case 3:
                    SelMenuFunction = 0;
                    KeyBusyTime = 0.5f;
                    QuitMode = true;
                    if (SelSetting)
                    {
                        WriteSetting();
                    }
                    Application.LoadLevel("LevelClassic");
                    break;
            }

        }

        if (StepCount >= 0) { StepCount -= Time.deltaTime;}

        switch (RunStep)
        {
            case 0:
                StartRunFlag = false;
                RunStep++;
            break;
            case 1:
                RunStep++;
            break;

            case 1000:
                GameOverType = 0;
                StepCount = 1.0f;
                RunStep = 1006;
            break;
           case 1006:
                RunStep++;
            break;
           case 1007:
                GameOverType = 0;
                StepCount = 1.0f;
                StartRunFlag = true;
                StepCount = -1.0f;
                RunStep++;
           break;
            // Starts a 1.5 second wait before the completion dialog; at 60 frames per second 11001
            // polls for about 90 frames.
            case 11000:
                RunStep++;
                StepCount = 1.5f;
                Debug.Log("Game Over");
                break;
            case 11001:
                // StepCount was already decreased earlier in this same Update, so the dialog
                // appears on the first frame it is no longer positive.
                if (StepCount > 0) break;
                RunStep++;
                StepCount = 1.0f;

                ShowGuiGameFinal();
                Debug.Log("Finish");
                break;

            case 10000:
                RunStep++;
                StepCount = 1.5f;
                Debug.Log("Game Over");
                break;
            // After the dialog is shown RunStep becomes 10002, which has no case, so the machine
            // idles until the scene changes.
            case 10001:
                if (StepCount > 0) break;
                RunStep++;

                ShowGuiGameOver();
                Debug.Log("Game Over");
                break;
        }    
    }

    /// <summary>
    /// On a left-button press, casts a ray from _camPlayer through the mouse for up to 2000 units.
    /// A hit object whose name starts with 'F' is sent by name as "SeledObject" and starts a
    /// cooldown: 0.5 seconds when the second letter is 'B', otherwise 0.1.
    /// </summary>
    bool Checkray1()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _ray = _camPlayer.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(_ray, out _rayhit, _fDistance))
            {
                string str = _rayhit.collider.gameObject.name;
                if (str[0] == 'F')
                {
                    CubeManager.SendMessage("SeledObject", str, SendMessageOptions.DontRequireReceiver);
                    CheckRayTime = 0.1f;
                    if(str[1] == 'B') CheckRayTime = 0.5f;
                    return true;
                }
            }
        }

        return false;
    }
    void Checkray()
    {
        // OnGUI can run several times per frame while GetMouseButtonDown stays true for that
        // frame, so this cooldown stops one click from being sent more than once.
        if (CheckRayTime > 0)
        {
            return;
        }

        if (FinalFlag != 0) return;

        Checkray1();
    }

	/// <summary>
	/// Caches the end-of-round dialog parts by scanning the direct children of MenuDialog/Canvas by
	/// name, then hides the dialog. GameObject.Find only returns active objects, so the lookup has
	/// to happen before this deactivation.
	/// </summary>
	void InitGuiGameFinal ()
    {
        FinalGuiDialogObject = GameObject.Find("MenuDialog");
        FinalGuiDialogObject.transform.position = new Vector3(0, 0 ,-10);
          
        GameObject myCanvas = GameObject.Find("MenuDialog/Canvas");
        int CC = myCanvas.transform.childCount;
        
        for (int i = 0; i < CC; i++)
        {
            Transform tr = myCanvas.transform.GetChild(i);

            switch (tr.gameObject.name)
            {
                case "ImageComplete":
                    FinalGuiObjComplete = tr.gameObject;
                    break;
                case "ImageGameOver":
                    FinalGuiObjGameOver = tr.gameObject;
                    break;
                case "Light":
                    FinalGuiObjLight = tr.gameObject;
                    break;
                case "TextComplete":
                    FinalGuiObjCompleteText = (Text)tr.gameObject.GetComponent(typeof(Text));
                    break;
            }
        }

        FinalGuiDialogObject.SetActive(false);
    }

    /// <summary>
    /// Shows the completion view with the final score; the complete image and light keep their
    /// scene state.
    /// </summary>
    void ShowGuiGameFinal()
    {
        FinalGuiDialogObject.SetActive(true);
        FinalGuiObjGameOver.SetActive(false);
        FinalGuiObjCompleteText.text = string.Empty + Scores;
    }
    /// <summary>
    /// Shows the game-over view by hiding the complete image and light and clearing the score text.
    /// </summary>
    void ShowGuiGameOver()
    {
        FinalGuiDialogObject.SetActive(true);
        FinalGuiObjComplete.SetActive(false);
        FinalGuiObjGameOver.SetActive(true);
        FinalGuiObjLight.SetActive(false);
        FinalGuiObjCompleteText.text = string.Empty;
    }

    public void OnButtonAgain()
    {
        // Takes effect on the next Update, which reloads "MainGame".
        SelMenuFunction = 1;
        KeyBusyTime = 0.75f;
    }

    public void OnButtonExit()
    {
        SelMenuFunction = 3;
        KeyBusyTime = 0.75f;
    }


    void OnGUI()
    {
        // Escape and the home button both request action 3, the same as OnButtonExit.
        GUI.skin = skin;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SelMenuFunction = 3;
            KeyBusyTime = 0.75f;
            return;
        }

        if (GameOverType == 0)
        {
            Checkray();
        }

        // The four labels show the level number, current score, best score and win count in fixed
        // 100x150 boxes that are not scaled.
        GUI.Label(new Rect(GuiScoreBoardStartX, GuiScoreBoardStartY, GuiScoreBoardWidth, GuiScoreBoardHeight), string.Empty,
            gsScoreBoard);

        GUI.Label(new Rect(GuiLabelStartX[0], GuiLabelStartY[0], 100, 150), string.Empty + SelLevel1, 
            smallFont);
        GUI.Label(new Rect(GuiLabelStartX[1], GuiLabelStartY[1], 100, 150), string.Empty + Scores,
            smallFont);
        GUI.Label(new Rect(GuiLabelStartX[2], GuiLabelStartY[2], 100, 150), string.Empty + RecordScore,
            smallFont);
        GUI.Label(new Rect(GuiLabelStartX[3], GuiLabelStartY[3], 100, 150), string.Empty + RecordWins,
            smallFont);

        //home
        if (GUI.Button(new Rect(GuiHomeStartX[0], GuiHomeStartY[0],
            GuiHomeWidth[0], GuiHomeHeight[0]),
            string.Empty, gsHome))
        {
            Debug.Log("gsHome");
            SelMenuFunction = 3;
            KeyBusyTime = 0.75f;
            // Returning ends this GUI event before the sound button is drawn.
            return;
        }


        //sound button
        if (SelSound)
        {
            if (GUI.Button(new Rect(GuiHomeStartX[1], GuiHomeStartY[1],
                GuiHomeWidth[1], GuiHomeHeight[1]),
                string.Empty, gsSoundOn))
            {
                Debug.Log("SelSound=false");
                SelSound = false;
                SelSetting = true;
                KeyBusyTime = 0.75f;
                return;
            }
        }    
        else
        {
            if (GUI.Button(new Rect(GuiHomeStartX[1], GuiHomeStartY[1],
                GuiHomeWidth[1], GuiHomeHeight[1]),
                string.Empty, gsSoundOff))
            {
                Debug.Log("SelSound=true");
                SelSound = true;
                SelSetting = true;
                KeyBusyTime = 0.75f;
                return;
            }     
            
                
        }
        

    }

    public void ReadSetting()
    {
        // GetInt returns 0 for a missing key, so sound is on by default; only a stored 1 turns it
        // off.
        int SelNewMode = PlayerPrefs.GetInt("SelSound");
        SelSound = SelNewMode==1?false:true;
    }
    public void WriteSetting()
     {
        int SelSoundMode;
        if (!SelSound) SelSoundMode = 1; else SelSoundMode = 0;

		PlayerPrefs.SetInt ("SelSound", SelSoundMode);
	}
    public void ReadRecord(int rel)
    {
        // Copies this level's records from LevelClassicScript's static arrays; rel must be a valid
        // index there. A negative stored score is shown as 0.
        RecordWins = LevelClassicScript.RecordWins[rel];
        RecordScore = LevelClassicScript.RecordScore[rel];
        
        if(RecordScore<0)
        {
            RecordScore =0;
        }
    }
    /// <summary>
    /// Ignores negative scores. Raises the saved "RecordRunMax" preference to rel + 1 when this
    /// level is past it or it is not positive, adds a win capped at 999999, and replaces the best
    /// score when the new one is higher or the old one is below 10. For example, an old score of 8
    /// is replaced by 5.
    /// </summary>
    public void WriteRecord(int rel, int score)
    {
        if (score < 0) return;

        Debug.Log("WriteRecord  = " + score + " " + LevelClassicScript.RecordRunMax + " " + rel);
        string str;

        int ScoreOld = LevelClassicScript.RecordScore[rel];

        if (rel + 1 > LevelClassicScript.RecordRunMax || LevelClassicScript.RecordRunMax <= 0)
        {
            str = "RecordRunMax";
            PlayerPrefs.SetInt(str, rel + 1);
        }

        // Increments the count loaded by ReadRecord, so that call must have been made for the same
        // rel.
        if (RecordWins < 999999)
        {
            RecordWins++;
        }
        LevelClassicScript.RecordWins[rel] = RecordWins;
        str = "RecordWins_" + rel;
        PlayerPrefs.SetInt(str, RecordWins);

        Debug.Log("WriteRecord  = " + score + " " + ScoreOld +" "+ rel);

        if (score > ScoreOld || ScoreOld < 10)
        {
            LevelClassicScript.RecordScore[rel] = score;
            str = "RecordScore_" + rel;
            PlayerPrefs.SetInt(str, score);
        }
    }
   
}
