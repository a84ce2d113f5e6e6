/*
 * Shows a paged level-select screen with fifteen level cells per page. Start loads saved progress
 * from PlayerPrefs, works out the page count and finds each cell's text and image objects. Update
 * then runs a step machine held in the static RunStep: step 1000 arms a short delay, and step 1001
 * fills the cells through CreateAllCube. The page buttons set RunStep to 4000 or 5000 to refill
 * the page, and the home button sets 9900 to leave. OnRunGame starts MainGame only for levels at
 * or below RecordRunMax.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;

public class LevelClassicScript : MonoBehaviour
{  
	GameObject MenuNameObj;
	GameObject MenuLeftObj;
	GameObject MenuRightObj;
	GameObject MenuHomeObj;
	GameObject MenuRandomObj;
	
	Quaternion quatAng;
	public Camera _camPlayer;
	Ray _ray;
	RaycastHit _rayhit;
	public Camera _CamObjPlayer;
	float _fDistance = 200f;
	
	float StepCount;
	float CheckRayTime;
	float BusyTime;
	bool InternetExistFlag;

	GUIStyle smallFont;
		
	/// <summary>
	/// Total level count; with fifteen cells a page, Start computes (360 - 1) / 15 + 1 = 24 pages
	/// into MenuScript.SelPageMax.
	/// </summary>
	public static int[] MaxLevel = new int[1] {360};
		
	//level camera------------------------------
	int LCamPosMax = 15;
	float LCamPosWidth;
	float LCamPosHeight;
	float[,] LCamPos = new float[9, 2] {
	{(0.0f), (1.5f)},
	{(0.0f), (2.0f)},
	{(2.0f), (2.0f)},
		
	{(-2.0f), (-0.4f)},
	{(0.0f), (-0.4f)},
	{(2.0f), (-0.4f)},
		
	{(-2.0f), (-2.7f)},
	{(0.0f), (-2.7f)},
	{(2.0f), (-2.7f)}
	};
				
	float[] LCamPosX = new float [8];
	float[] LCamPosY = new float [8];
	Camera[] LCamManager = new Camera [10];
	float LCamWidth2 = (2f);
	float LCamHeight2 = (2f);
		
	//card----------------------------
	int SelPage;   
	
	Vector3 CardDefOrgRotate = new Vector3(180,0f,0);
	Vector3 CardDefBackRotate = new Vector3(0,0,0f);
	int DefMaxX = 15;
	int DefMaxY = 8;
	/// <summary>
	/// Layout grid filled by CopyLevelBuffer0 and indexed [column, row]; rows are stored flipped,
	/// so LocTab row r holds parsed row 8 - r.
	/// </summary>
	int[,] LocTab = new int[30,20];
	
	float MasterStepX = 0.3f;
	float MasterStepY = 0.30f;
	float MasterStepZ = 0.3f;
	float MasterStepX0 = 8.5f;
	float MasterStepY0 = 12.5f;
	float MasterStepZ0 = 10.5f;
		
	Vector2 firstPressPos;
	Vector2 secondPressPos;
	Vector2 currentSwipe;
	
	float ScrLocOffsetY = 0f;
	
	//-------Image -------------------
	GameObject[,] LCardsObj = new GameObject[16,52];
	int[] LCardsCount = new int[16];
		
	GameObject[] LCellsObj = new GameObject[16];
	/// <summary>
	/// Image slots for each cell as InitMenuDialogObject assigns them: 0 is ImageOpened, 1 is
	/// ImageSelected and 2 is ImageLocked.
	/// </summary>
	GameObject[,] LCellsObjItems0 = new GameObject[16,5];
	GameObject[,] LCellsObjItems1 = new GameObject[16,5];
	Text [] LCellsObjItemsText0 = new Text[16];
	Text [] LCellsObjItemsText1 = new Text[16];
	Text [] LCellsObjItemsText2 = new Text[16];
		
	//----------------
	GameObject MenuDialogObject;
		
	int MenuButtonCount;
		
	/// <summary>
	/// Update polls this value each frame; the button handlers only set it, so their work happens
	/// on the next Update.
	/// </summary>
	static public int RunStep = 0;
		
	/// <summary>
	/// Best score and win count per level index, loaded by ReadRecord; they are public static so
	/// other classes can read them.
	/// </summary>
	static public int [] RecordScore = new int [650];
	static public int [] RecordWins = new int [650];
	/// <summary>
	/// Highest level index the player may start; CreateAllCube and OnRunGame compare cell level
	/// indices against it.
	/// </summary>
	public static int RecordRunMax = 0;
		
	void Awake()
	{
		// Cleared on load; OnRunGame sets it again just before switching to MainGame.
		MenuScript.SelLevel = 0;
	}
	
	void Start ()
	{ 
		// OnRunGame stores this page, so returning from a game reopens the same page.
		SelPage = MenuScript.SelPage;
		smallFont = new GUIStyle();
		smallFont.normal.textColor = new Color(1f, 0f, 0f, 1f);
		// Scales with screen width from a 720-pixel baseline; a 1440-pixel-wide screen gives 64.
		smallFont.fontSize = (int)((32f* Screen.width / 720f));
			
		LCamPosWidth = 0;
		LCamPosHeight = 0;	
		InternetExistFlag = MenuScript.InternetExistFlag;
		
		// Must run before the first CreateAllCube, which reads RecordRunMax, RecordScore and
		// RecordWins.
		ReadRecord();
		
		MenuScript.SelPageMax = (MaxLevel[0]-1) / LCamPosMax + 1;
		
		// Must run before Update reaches step 1001, because CreateAllCube writes to the Text and
		// image objects found here.
		InitMenuDialogObject();
		
		StepCount = 0.1f;
		BusyTime = 0.5f;
		
		RunStep = 1000;
		
		ProtectCameraFromWallClip.closestDistance1 = 10;
		FreeLookCam.RotYVal = -10f;
	}
	
	void CreateAllCube(int page)
	{
		// First level index on the page; page 2 starts at index 30, and its cells show levels 31
		// to 45.
		int id = page * LCamPosMax;
		
		// Fills in the fifteen cells from InitMenuDialogObject.
		for(int i=0;i<LCamPosMax;i++)
		{
			LCellsObjItemsText0[i].text = (string.Empty);
			LCellsObjItemsText1[i].text = (string.Empty);
			LCellsObjItemsText2[i].text = (string.Empty);
			
			LCellsObjItems0[i,0].SetActive (true);
			LCellsObjItems0[i,1].SetActive (true);
			LCellsObjItems0[i,2].SetActive (true);
		}

		for(int i=0;i<LCamPosMax;i++)
		{
			int j = id + i;
			if(j >= MaxLevel[0])
				break;
			
			LCellsObjItemsText0[i].text = string.Empty + (j+1);
				
			// This is the first level not yet cleared: ImageOpened and ImageLocked are hidden, so
			// only ImageSelected shows, with no score.
			if(j == RecordRunMax)
			{
				LCellsObjItems0[i,0].SetActive (false);
				LCellsObjItems0[i,2].SetActive (false);
			}
			else if(j > RecordRunMax)
			{
				LCellsObjItems0[i,0].SetActive (false);
				LCellsObjItems0[i,1].SetActive (false);
			}
			else
			{
				LCellsObjItems0[i,0].SetActive (true);
				LCellsObjItems0[i,1].SetActive (false);
				LCellsObjItems0[i,2].SetActive (false);

				LCellsObjItemsText1[i].text = string.Empty + RecordScore[j];
				LCellsObjItemsText2[i].text = "("+RecordWins[j]+")";
			}
		}
	}				
	
	void Update  ()
	{
		FreeLookCam.RotXVal = 1f; 	
		
		// Each timer counts down until it drops below zero; setting one to -1 stops it.
		if(CheckRayTime >= 0)
			CheckRayTime -= Time.deltaTime;
		
		if(BusyTime > 0)
			BusyTime -= Time.deltaTime;
		
		if(StepCount >= 0)
			StepCount -= Time.deltaTime;
		
		
		switch (RunStep)
		{
		case 1000:	
			
				// The cells are first filled only after this 0.1 second delay runs out in step
				// 1001.
				StepCount = 0.1f;
				RunStep++;
				Debug.Log("SelPage="+SelPage);
			
			break;
			
		case 1001:
			if(StepCount > 0)
				break;
			
			Debug.Log("1001"+SelPage);
			CreateAllCube(SelPage);
			// The value -1 stops StepCount, and RunStep becomes 1002, which has no case, so the
			// page stays idle until a button changes RunStep.
			StepCount = -1;
			RunStep++;
			break;
			
		case 4000:			
			// Incrementing first makes the refill run only once; RunStep then idles at 4001 or
			// 5001.
			RunStep++;
			CreateAllCube(SelPage);
			break;
			
		case 5000:			
			RunStep++;
			CreateAllCube(SelPage);
			break;
			
		case 9900:
			// Moving to 9999 first keeps the scene load from being issued again on a later frame.
			RunStep = 9999;
			Application.LoadLevel("Menu");		
			break;		
			
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("Menu");		
		}
	}
	
	public void OnRunGame(int rel)
	{		
		// rel is the cell index from 0 to 14; page 1, cell 4 gives level index 19, which starts
		// only if RecordRunMax is at least 19.
		int id = SelPage * LCamPosMax + rel;

		if(id > RecordRunMax)
			return;
		
		MenuScript.SelLevel = id;
		MenuScript.SelPage = SelPage;

		StartScript.InterstitialShowFlag = true;
		Application.LoadLevel("MainGame");			
	}
	
	public void OnButtonLeft()
	{
		// Wraps around: from page 0 it goes to the last page, which is 23 with 360 levels.
		if(SelPage > 0)
			SelPage--;
		else
			SelPage = MenuScript.SelPageMax - 1;

		RunStep = 4000;
	}
	
	public void OnButtonRight()
	{
		if(SelPage < MenuScript.SelPageMax - 1)
			SelPage++;
		else
			SelPage = 0;

		RunStep = 5000;
	}	
	
	public void OnButtonHome()
	{
		RunStep = 9900;
	}		
	
	void ReadRecord()
	{
		int i;
		
		// Only the first 400 indices are read into the 650-slot arrays; PlayerPrefs returns 0 for
		// a missing key, and negative values are clamped to 0.
		int num = 400;
		
		string strName;
		
		strName = "RecordRunMax";
		RecordRunMax = PlayerPrefs.GetInt(strName);
		Debug.Log("read  = " + strName + " " + RecordRunMax);
		
		for(i=0;i<num;i++)
		{
			strName = "RecordScore_" + i;		
			RecordScore[i] = PlayerPrefs.GetInt(strName);
			if(RecordScore[i] <= 0)	
				RecordScore[i] = 0;			
			
			strName = "RecordWins_" + i;		
			RecordWins[i] = PlayerPrefs.GetInt(strName);
			if(RecordWins[i] <= 0)	
				RecordWins[i] = 0;			
		}
	}
	
	/// <summary>
	/// Parses one layout from the character tables into LocTab. Code 45 ('-') starts a new row and
	/// 122 ('z') ends the parse. Digits '0' to '9' are stored as their character codes, and any
	/// other character leaves a blank column. Levels below 60 read CardDefTable0, levels below 120
	/// read CardDefTable1 offset by 60, and the rest read CardDefTable2 offset by 120, so rel 75
	/// reads entry 15 of CardDefTable1.
	/// </summary>
	void CopyLevelBuffer0 (int ret,int rel)//ret=0;rel = level
	{
		int y,x,val,i,SpotCount, MaxX, MaxY;
		
		int [,] TMP = new int [32,30];
		for(y = 0;y<30;y++)
		{
			for(x = 0;x<32;x++)
			{
				TMP[x,y] = 0;
			}
		}
			
		val = 0;
		MaxX = 0;
		MaxY = 0;
		// Both start at 1, so row 0 and column 0 of TMP stay empty as a border.
		x = 1;//>0&&x<31
		y = 1;//>0&& y< 16
		SpotCount = 0;
		for(i = 0; i<5000; i++)
		{			
			if(rel < 60)
				val = CardDefTable0.TabDef0[rel][i];
			else if(rel < 120)
				val = CardDefTable1.TabDef0[rel-60][i];
			else 
				val = CardDefTable2.TabDef0[rel-120][i];
			
			switch(val)
			{					
			case 45://line
					y++;
					
					// A row's width counts only when its '-' is read; for "12-34-z" both rows give
					// 2, and DefMaxX becomes 3.
					if(MaxX < x-1)
						MaxX = x-1;
					x = 1;
					
					break;
			default:
				
				// Setting i past 5000 ends the loop after this pass.
				if(val == 122)//'z'
					i = 9999;
				else if(val >= 48 && val <=57)
				{
					TMP[x,y] = val;					
					SpotCount ++;
					x++;			
				}
				else
					x++;
					
				break;	
			}			
		}
		
		DefMaxX = MaxX+1;
		// Only parsed rows 0 to 8 are copied; parsing starts at row 1, so LocTab row 8 stays zero
		// and parsed row 1 lands in row 7.
		DefMaxY = 9;		
		
		for(y=0;y<DefMaxY;y++)
		{
			for(x = 0;x<30;x++)
			{
				LocTab [x,DefMaxY-y-1] = TMP[x,y];
			}
		}
	}
	
	/// <summary>
	/// Centres the column on the layout width; rex 1 with DefMaxX 3 gives ((1 + 7) * 0.5 - 1.5) *
	/// 8.5 = 21.25.
	/// </summary>
	float CaleLocPointX0(int rex,int rey)//rex 0-15
	{
		rex += 7;
		
		float fPer2 = rex * 0.5f;
		float xx = ( fPer2 - (DefMaxX) * 0.5f)* MasterStepX0;		
		return (xx);
	}
	
	float CaleLocPointY0(int rey)//0-15
	{
		float fPer2 = rey * 0.5f;
		// DefMaxY / 2 is integer division (9 / 2 = 4), so rey 7 gives (3.5 - 4) * 12.5 = -6.25.
		float xx = ( fPer2 - DefMaxY / 2 )* MasterStepY0;
		return (xx);
	}
	
	/// <summary>
	/// Returns false if any of the eight neighbours holds a digit code lower than this cell's, and
	/// true otherwise; it reads rex ± 1 and rey ± 1, so callers must stay off the edges of LocTab.
	/// </summary>
	bool CheckOneIsUp(int rex,int rey)
	{
		int cur;
		cur = LocTab[rex,rey];
			
		if(LocTab[rex-1,rey] >= 48 && LocTab[rex-1,rey] <= 57 && LocTab[rex-1,rey] < cur)
			return false;
		
		if(LocTab[rex+1,rey] >= 48 && LocTab[rex+1,rey] <= 57 && LocTab[rex+1,rey] < cur)
			return false;
		
		if(LocTab[rex+1,rey+1] >= 48 && LocTab[rex+1,rey+1] <= 57 && LocTab[rex+1,rey+1] < cur)
			return false;
		
		if(LocTab[rex,rey+1] >= 48 && LocTab[rex,rey+1] <= 57 && LocTab[rex,rey+1] < cur)
			return false;
		
		if(LocTab[rex-1,rey+1] >= 48 && LocTab[rex-1,rey+1] <= 57 && LocTab[rex-1,rey+1] < cur)
			return false;
		
		if(LocTab[rex+1,rey-1] >= 48 && LocTab[rex+1,rey-1] <= 57 && LocTab[rex+1,rey-1] < cur)
			return false;
		
		if(LocTab[rex,rey-1] >= 48 && LocTab[rex,rey-1] <= 57 && LocTab[rex,rey-1] < cur)
			return false;
		
		if(LocTab[rex-1,rey-1] >= 48 && LocTab[rex-1,rey-1] <= 57 && LocTab[rex-1,rey-1] < cur)
			return false;
		
		return true;
	}
		
	float CaleLocPointX1(int rex,int rey)//rex 0-15
	{
		rex += 7;
		
		float fPer2 = rex * 0.5f;
		float xx = ( fPer2 - (DefMaxX) * 0.5f)* MasterStepX;		
		return (xx);
	}
	
	float CaleLocPointY1(int rey)//0-15
	{
		// Shifts the row by six before the same centring as CaleLocPointY0, then adds
		// ScrLocOffsetY and uses the 0.3 step.
		rey += 6;
				
		float fPer2 = rey * 0.5f;
		float xx = ( fPer2 - DefMaxY / 2 +ScrLocOffsetY)* MasterStepY;
		
		return (xx);
	}
	
	void InitMenuDialogObject()
	{		
		int i,j;
				
		MenuDialogObject = GameObject.Find("MenuDialog");	
		MenuDialogObject.transform.position = new Vector3(0f, 0f, -10f);
			
		for(i=0;i<LCamPosMax;i++)
		{			
			// Expects Cells0 to Cells14 under MenuDialog/Canvas; GameObject.Find returns null for
			// a missing one, and the next line then throws.
			LCellsObj[i] = GameObject.Find("MenuDialog/Canvas/Cells"+i);	
			LCardsCount[i] = LCellsObj[i].transform.childCount;
			
			Transform childrenTransform;
			
			for (j=0;j<LCardsCount[i];j++)
			{
				childrenTransform = LCellsObj[i].transform.GetChild(j);
				
				if(childrenTransform.gameObject == null)
					break;			
							
				// Children are matched by exact name; a cell lacking one of these names keeps a
				// null slot, which CreateAllCube then dereferences.
				switch(childrenTransform.gameObject.name)
				{
				case ("TextLevel"):
					
					LCellsObjItems1[i,0] = childrenTransform.gameObject;	
					LCellsObjItemsText0[i] = childrenTransform.gameObject.GetComponent(typeof(Text)) as Text;	
					LCellsObjItemsText0[i].text = string.Empty;
					
					break;
					
				case ("TextScore"):					
					LCellsObjItems1[i,1] = childrenTransform.gameObject;	
					LCellsObjItemsText1[i] = childrenTransform.gameObject.GetComponent(typeof(Text)) as Text;	
					LCellsObjItemsText1[i].text = string.Empty;				
					
					break;
					
				case ("TextWins"):					
					LCellsObjItems1[i,2] = childrenTransform.gameObject;	
					LCellsObjItemsText2[i] = childrenTransform.gameObject.GetComponent(typeof(Text)) as Text;	
					LCellsObjItemsText2[i].text = string.Empty;
					
					break;					
				
				case ("ImageOpened"):					
					LCellsObjItems0[i,0] = childrenTransform.gameObject;	
					
					break;	
					
				case ("ImageSelected"):					
					LCellsObjItems0[i,1] = childrenTransform.gameObject;	
					
					break;	
					
										
				case ("ImageLocked"):					
					LCellsObjItems0[i,2] = childrenTransform.gameObject;	
					
					break;						
					
				}
			}			
		}		
	}
}
