/*
 * Shows a level-select screen with four levels per page, each previewed as a layout of card
 * objects. Start and step 1000 of Update load saved best times and play counts from PlayerPrefs.
 * For each of the four cells on the page, CreateAllCube parses the layout text into the shared
 * LocTab and DefMaxX through CopyLevelBuffer0, then CreateCard turns that grid into positioned
 * card objects. The buttons drive the static RunStep, which Update polls to rebuild the page or
 * return to the menu.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;

public class LevelSC_Script : MonoBehaviour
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
	/// Only index 0 is used here, giving (32 - 1) / 4 + 1 = 8 pages.
	/// </summary>
	public static int[] MaxLevel = new int[3] {32,30,28};
	public static int[] MaxEveryLevel = new int[3] {10,30,32};
		
	//level camera------------------------------
	int LCamPosMax = 4;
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
	GameObject[,] LCardsObj = new GameObject[4,52];
	int[] LCardsCount = new int[4];
		
	GameObject[] LCellsObj = new GameObject[4];
	
	//----------------
	GameObject MenuDialogObject;
		
	int MenuButtonCount;
		
	static public int RunStep = 0;
		
	/// <summary>
	/// Best time and play count per level, loaded by ReadRecord; they are public static so other
	/// classes can read them.
	/// </summary>
	static public float  [] RecordTime = new float [250];
	static public int [] RecordCount = new int [250];
		
	void Awake()
	{
		MenuScript.SelLevel = 0;
	}
	
	void Start ()
	{ 
		SelPage = MenuScript.SelPage;
		smallFont = new GUIStyle();
		smallFont.normal.textColor = new Color(1f, 0f, 0f, 1f);
		smallFont.fontSize = (int)((32f* Screen.width / 720f));
			
		LCamPosWidth = 0;
		LCamPosHeight = 0;	
		InternetExistFlag = MenuScript.InternetExistFlag;
		
		// Records are read here and again at step 1000 of Update.
		ReadRecord(0);
		
		MenuScript.SelPageMax = (MaxLevel[0]-1) / LCamPosMax + 1;
		
		InitMenuDialogObject();
		
		StepCount = 0.1f;
		BusyTime = 0.5f;
		
		RunStep = 1000;
		
		ProtectCameraFromWallClip.closestDistance1 = 10;
		FreeLookCam.RotYVal = -10f;
	}
	
	void CreateAllCube(int page)
	{
		// Page 2 builds level indices 8 to 11 into cells 0 to 3. Each CopyLevelBuffer0 overwrites
		// LocTab and DefMaxX, so its CreateCard must run before the next layout is loaded.
		int id = page * LCamPosMax;
		
		CopyLevelBuffer0(0, id);	
		CreateCard(0);
		id ++;
		CopyLevelBuffer0(0, id);	
		CreateCard(1);
		id ++;
		CopyLevelBuffer0(0, id);	
		CreateCard(2);
		id ++;
		CopyLevelBuffer0(0, id);	
		CreateCard(3);
	
	}				
	
	void Update  ()
	{
		FreeLookCam.RotXVal = 1f; 	
		
		if(CheckRayTime >= 0)
			CheckRayTime -= Time.deltaTime;
		
		if(BusyTime > 0)
			BusyTime -= Time.deltaTime;
		
		if(StepCount >= 0)
			StepCount -= Time.deltaTime;
		
		
		switch (RunStep)
		{
		case 1000:	
			ReadRecord(0);	
				StepCount = 0.1f;
				RunStep++;
				Debug.Log("SelPage="+SelPage);
			
			break;
			
		case 1001:
			if(StepCount > 0)
				break;
			
			Debug.Log("1001"+SelPage);
			CreateAllCube(SelPage);
			// The value -1 stops StepCount; RunStep 1002 has no case, so nothing more happens
			// until a button changes RunStep.
			StepCount = -1;
			RunStep++;
			break;
			
		case 4000:			
			// Incrementing first makes the rebuild run once; RunStep then idles at 4001 or 5001.
			RunStep++;
			CreateAllCube(SelPage);
			break;
			
		case 5000:			
			RunStep++;
			CreateAllCube(SelPage);
			break;
			
		case 9900:
			// Moving to 9999 first keeps the load from being issued again on a later frame.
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
		// There is no lock check here; page 2, cell 3 starts level index 11.
		int id = SelPage * LCamPosMax + rel;

		MenuScript.SelLevel = id;
		MenuScript.SelPage = SelPage;

		Application.LoadLevel("MainGame");			
	}
	
	public void OnButtonLeft()
	{
		if(SelPage > 0)
			SelPage--;
		else
			SelPage = MenuScript.SelPageMax - 1;

		RunStep = 4000;
	}
	
	public void OnButtonRight()
	{
		// Does not wrap: on the last page it stays there, though RunStep still triggers a rebuild.
		if(SelPage < MenuScript.SelPageMax - 1)
			SelPage++;

		RunStep = 5000;
	}	
	
	public void OnButtonHome()
	{
		RunStep = 9900;
	}		
	
	void ReadRecord(int ret)
	{
		int i;
		
		// Reads 200 entries into 250-slot arrays; ret picks the key set, so ret 0 reads
		// RecordTime0_i and RecordCount0_i.
		int num = 200;
		
		for(i=0;i<num;i++)
		{
			string strName = "RecordTime" + ret + "_" + i;		
			RecordTime[i] = PlayerPrefs.GetFloat(strName);
			if(RecordTime[i] <= 0f)	
				RecordTime[i] = 0f;
			
			strName = "RecordCount" + ret + "_" + i;		
			RecordCount[i] = PlayerPrefs.GetInt(strName);
			if(RecordCount[i] <= 0)	
				RecordCount[i] = 0;
		}
	}
	
	/// <summary>
	/// Ignores values under 5. It stores val as the best time when the saved time is under 5 or val
	/// is lower, so a saved 12 with val 8.5 writes 8.5. The play count rises by one and stops at
	/// 999999.
	/// </summary>
	void WriteRecord(int ret,int rel,float val)
	{
		if(val < 5)
			return;
		
		string strName = "RecordTime" + ret + "_" + rel;
	
		float f = PlayerPrefs.GetFloat(strName);
		
		if(f < 5 || val < f)
			PlayerPrefs.SetFloat(strName, val);
		
		strName = "RecordCount" + ret + "_" + rel;
		
		int i = PlayerPrefs.GetInt(strName);
		if(i < 999999)
		{
			i++;
			PlayerPrefs.SetInt(strName, i);
		}
	}
	
	void CreateCard(int rep)
	{
		int i,j,x;
		float locx, locy;

		Vector3 pos;
		
		GameObject objDef0 = null;	

		// Removes this cell's earlier cards; Unity carries out Destroy at the end of the frame.
		for(int ii=0;ii<52;ii++)
		{
			if(LCardsObj[rep,ii] != null)
				MonoBehaviour.Destroy( LCardsObj[rep,ii] );	
		}
		
		int id = 0;
		
		Vector3 zz = new Vector3(0.03f,0.03f,0.03f);
		
		int xx;
		
		// Digit 9 is placed first and digit 0 last, so higher digits are instantiated and parented
		// to the cell before lower ones.
		for(j=9;j>=0;j--)
		{
			// Starts at 1 to skip the empty border column; every row is scanned, as the flip puts
			// an eighth layout row at row 0. At most 52 cards fit in LCardsObj.
			for (x=0;x<DefMaxY;x++)
			{
				for(i=1; i<DefMaxX; i++)
				{					
					xx = LocTab[i,x];
					if(xx < 48 || xx >57)//'0'
						continue;
					
					xx -= 48;
					if( j != xx)
						continue; 					
										
			        locx = CaleLocPointX0(i,x);	
					locy = CaleLocPointY0(x);	
					
	                pos = new Vector3(locx,locy,0);							
											
					objDef0 = Resources.Load("Level/Card01") as GameObject;	
					quatAng.eulerAngles = Vector3.zero; 
					LCardsObj[rep,id] = Instantiate(objDef0,pos,quatAng) as GameObject;  
					
					// After parenting, the same pos is set as localPosition, so the computed
					// coordinates are offsets within the cell.
					LCardsObj[rep,id].transform.parent = LCellsObj[rep].transform;	

					LCardsObj[rep,id].transform.localScale = zz;	
					LCardsObj[rep,id].transform.localPosition = pos;
						
					id ++;					
					
				}				
			}			
		}
		// Number of cards built, which replaces the child count set in InitMenuDialogObject.
		LCardsCount[rep] = id;
	}

	/// <summary>
	/// Parses layout rel from CardDefTable0 into LocTab. Code 45 ('-') ends a row, 122 ('z') stops
	/// the parse and digit characters are kept as codes 48 to 57; for "12-34-z", DefMaxX becomes 3
	/// and the digits land in LocTab rows 7 and 6.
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
			val = CardDefTable0.TabDef0[rel][i];
			switch(val)
			{					
			case 45://line
					y++;
					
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
		// Only parsed rows 0 to 8 are copied into LocTab, and they are stored flipped.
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
		// DefMaxY / 2 is integer division (9 / 2 = 4), so row 7 gives (3.5 - 4) * 12.5 = -6.25.
		float xx = ( fPer2 - DefMaxY / 2 )* MasterStepY0;
		return (xx);
	}
	
	/// <summary>
	/// Returns false if any of the eight neighbours holds a digit code lower than this cell's; it
	/// indexes rex ± 1 and rey ± 1, so the cell must not lie on an edge of LocTab.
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
		// Shifts the row by six, then adds ScrLocOffsetY and scales by 0.3.
		rey += 6;
				
		float fPer2 = rey * 0.5f;
		float xx = ( fPer2 - DefMaxY / 2 +ScrLocOffsetY)* MasterStepY;
		
		return (xx);
	}
	
	void InitMenuDialogObject()
	{		
		int i,j,k,n;
				
		MenuDialogObject = GameObject.Find("MenuDialog");	
		MenuDialogObject.transform.position = new Vector3(0f, 0f, -10f);
			
		for(i=0;i<LCamPosMax;i++)
		{			
			// Looks up Cells00 to Cells03; a missing one makes the next line throw.
			LCellsObj[i] = GameObject.Find("MenuDialog/Canvas/Cells0"+i);	
			LCardsCount[i] = LCellsObj[i].transform.childCount;
			
			Transform childrenTransform;
			
			for (j=0;j<LCardsCount[i];j++)
			{
				childrenTransform = LCellsObj[i].transform.GetChild(j);
				
				if(childrenTransform.gameObject == null)
					break;			
							
				// Only children whose names start with 'C' are taken as card slots.
				k = childrenTransform.gameObject.name[0];
					
				if(k != 'C')
					continue;	
				
				k = childrenTransform.gameObject.name.Length;
				
				if(k < 2)
					break;
				// The last two characters give the slot index; '0' is 48, so a name ending in "07"
				// gives 0 * 10 + 7 = 7.
				n = childrenTransform.gameObject.name[k-2];
				
				n -= 48;
				n *= 10;
				n += (childrenTransform.gameObject.name[k-1] - 48);
				
				LCardsObj[i,n] = childrenTransform.gameObject;				
			}			
		}		
	}
  
}
