/*
 * Runs a paged level-select screen. Four preview cameras each show one level on the current page,
 * and 3D buttons for left, right, random and menu sit at the screen edges. Update drives a step
 * machine on the static RunStep. Step 1000 loads records and spawns the buttons, 1001 builds the
 * page's previews, 4000 and 5000 rebuild them after a page change, and 9900 returns to Menu. OnGUI
 * handles taps once BusyTime expires, and the selected page and level travel to other scenes
 * through MenuScript's statics.
 */
using UnityEngine;

public class LevelScript : MonoBehaviour {

	private GameObject MenuNameObj;
	private GameObject MenuLeftObj;
	private GameObject MenuRightObj;
	private GameObject MenuHomeObj;
	private GameObject MenuRandomObj;
	public Camera _camPlayer;
	private Ray _ray;
	private RaycastHit _rayhit;
	public Camera _CamObjPlayer;
	private float _fDistance = 200.0f;
	private float StepCount;
	private float CheckRayTime;
	private float BusyTime;
	/// <summary>
	/// Only index 0 is used here: a count of 32 gives SelPageMax = (32-1)/4+1 = 8 pages and random
	/// picks 0..31.
	/// </summary>
	public static int[] MaxLevel = {32,30,28};
	public static int[] MaxEveryLevel = {10,30,32};
	private bool InternetExistFlag;
	private GUIStyle smallFont;
	/// <summary>
	/// Static, so it survives scene loads; Start resets it to 1000 to restart the sequence.
	/// </summary>
	public static int RunStep = 0;
	private float LCamPosWidth;
	private float LCamPosHeight;
	/// <summary>
	/// Cameras are found by name as "L1 Camera" to "L4 Camera", so the camera arrays must hold at
	/// least this many entries.
	/// </summary>
	private int LCamPosMax = 4;
	private float[,] LCamPos = new float[,] {
		{0.0f,1.5f},
		{0.0f,2.0f},
		{2.0f,2.0f},
		{-2.0f,-0.4f},
		{0.0f,-0.4f},
		{2.0f,-0.4f},
		{-2.0f,-2.7f},
		{0.0f,-2.7f},
		{2.0f,-2.7f}, };

	private float[] LCamPosX = new float[8];
	private float[] LCamPosY = new float[8];
	private Camera[] LCamManager = new Camera[10];
	private float LCamWidth2 = 2.0f;
	private float LCamHeight2 = 2.0f;

	public static float[] RecordTime = new float[250];
	public static int[] RecordCount = new int[250];

	private int SelPage;

	
	void Awake ()
	{
		MenuScript.SelLevel = 0;
	}
	void Start()
	{
		SelPage = MenuScript.SelPage;

		smallFont = new GUIStyle();
		smallFont.normal.textColor = new Color(1,0,0,1);
		// Scales the font from a 720-pixel-wide reference: on a 1440-pixel-wide screen,
		// 32*1440/720 gives 64.
		smallFont.fontSize = (int)((32.0f)*Screen.width/720.0f);

		LCamPosWidth = 0.0f;
		LCamPosHeight = 0.0f;
		// Viewport rects are fractions from 0 to 1; multiplying them by the screen size gives
		// pixels comparable with Input.mousePosition. Only camera 0's size is stored, so every
		// preview rect is tested with L1's width and height.
		for (int n=0;n<LCamPosMax;n++)
		{
			LCamManager[n] = GameObject.Find("L"+(n+1)+" Camera").GetComponent<Camera>();
			LCamPosX[n] = LCamManager[n].rect.x*Screen.width;
			LCamPosY[n] = LCamManager[n].rect.y*Screen.height;
			if (n==0)
			{
				LCamPosWidth = LCamManager[n].rect.width*Screen.width;
				LCamPosHeight = LCamManager[n].rect.height*Screen.height;
			}
		}
		InternetExistFlag = MenuScript.InternetExistFlag;
		ReadRecord(0);
		MenuScript.SelPageMax = (MaxLevel[0]-1) / LCamPosMax + 1;
		StepCount = 0.1f;
		// OnGUI ignores input until this half second runs out.
		BusyTime = 0.5f;
		LevelScript.RunStep = 1000;
		UnityStandardAssets.Cameras.ProtectCameraFromWallClip.closestDistance1 = 10.0f;
		UnityStandardAssets.Cameras.FreeLookCam.RotYVal = -10.0f;
	}
	void CreateAllCube(int page)
	{
		// Page 2 covers levels 8 to 11. A slot past the last level gets -1 instead of a level
		// index.
		int id = page * LCamPosMax;
		for (int n=0;n<LCamPosMax;n++)
		{
			int n2 = id + n;
			if (n2 < MaxLevel[0])
			{
				LCamManager[n].SendMessage("CreateLevel",n2, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				LCamManager[n].SendMessage("CreateLevel",-1, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	void RemoveAllCube()
	{
		for (int n=0;n<LCamPosMax;n++)
		{
			// Sends the slot index, not the level index.
			LCamManager[n].SendMessage("RemoveCube",n, SendMessageOptions.DontRequireReceiver);
		}
	}
	void Update ()
	{
		UnityStandardAssets.Cameras.FreeLookCam.RotXVal = 1.0f;
		// Each timer stops decreasing once it goes below zero, so it ends just under zero and
		// stays idle.
		if (CheckRayTime >= 0.0f)
		{
			CheckRayTime -= Time.deltaTime;
		}
		if (BusyTime > 0.0f)
		{
			BusyTime -= Time.deltaTime;
		}
		if (StepCount >= 0.0f)
		{
			StepCount -= Time.deltaTime;
		}
		switch(LevelScript.RunStep)
		{
		case 1000:
			ReadRecord(0);
			ShowNameAndArrow(0);
			StepCount = 0.1f;
			LevelScript.RunStep++;
			Debug.Log("SelPage="+SelPage);
			break;
		// Building the previews waits 0.1 s after the buttons are spawned. Setting StepCount to -1
		// then parks the timer.
		case 1001:
			if (StepCount > 0.0f)
			{
				break;
			}
			Debug.Log("1001"+SelPage);
			CreateAllCube(SelPage);
			StepCount = -1;
			LevelScript.RunStep++;
			break;
		// RunStep moves on to 4001 or 5001, which match no case, so each page change rebuilds the
		// previews only once.
		case 4000:
			LevelScript.RunStep++;
			RemoveAllCube();
			CreateAllCube(SelPage);
			break;
		case 5000:
			LevelScript.RunStep++;
			RemoveAllCube();
			CreateAllCube(SelPage);
			break;
		case 9900:
			// 9999 matches no case, so the scene load is not repeated on later frames.
			LevelScript.RunStep = 9999;
			Application.LoadLevel("Menu");
			break;
		}
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			Application.LoadLevel("Menu");
		}
	}


	/// <summary>
	/// Checks whether the tap falls inside each preview's pixel rect, and the first match wins. On
	/// page 1, slot 2 selects level 1*4+2 = 6.
	/// </summary>
	void CheckObjRay()
	{
		if (CheckRayTime >0.0f)
		{
			return;
		}
		
		if (Input.GetMouseButtonDown(0))
		{
			Vector3 mouseVector = Input.mousePosition;
			mouseVector.z = 10;
			for (int n=0;n<LCamPosMax;n++)
			{
				if (mouseVector.x < LCamPosX[n])
				{
					continue;
				}
				if (mouseVector.x > LCamPosX[n] + LCamPosWidth)
				{
					continue;
				}
				if (mouseVector.y < LCamPosY[n])
				{
					continue;
				}
				if (mouseVector.y > LCamPosY[n] + LCamPosHeight)
				{
					continue;
				}
				Debug.Log("CheckObjRayed  " + mouseVector + " " + n + "  " + LCamPosY[n] + " " + (LCamPosY[n] + LCamPosHeight));
				int n2 = SelPage * LCamPosMax + n;
				MenuScript.SelLevel = n2;
				MenuScript.SelPage = SelPage;
				Application.LoadLevel("MainGame");
				return;
			}
		}
	}
	/// <summary>
	/// OnGUI calls this before CheckObjRay. A button hit sets CheckRayTime to 0.2, so CheckObjRay
	/// returns early on the same tap.
	/// </summary>
	void Checkray()
	{
		if (CheckRayTime >0.0f)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			string sName;
			
			_ray = _camPlayer.ScreenPointToRay (Input.mousePosition);		// スクリーン座標からRayを生成（Rayをカメラにする）
			if (Physics.Raycast(_ray, out _rayhit, _fDistance)) 
			{      // Rayを投げ、Rayがぶつかったオブジェクトの情報を_rayhitに入れる
				// The names carry "(Clone)" because Instantiate adds it to the objects spawned in
				// ShowNameAndArrow.
				sName = _rayhit.collider.gameObject.name;				// タッチされたオブジェクトの名前を変数に格納
				Debug.Log("Checkray " + sName);
				switch(sName)
				{
				case "pblv_left(Clone)":
					if (SelPage > 0)
					{
						SelPage--;
					}
					else
					{
						// Left wraps from the first page to the last, while right stops at the
						// last page.
						SelPage = MenuScript.SelPageMax - 1;
					}
					LevelScript.RunStep = 4000;
					Debug.Log("sel Left" + SelPage);
					break;
				case "pblv_right(Clone)":
					if (SelPage < MenuScript.SelPageMax-1)
					{
						SelPage++;
					}
					LevelScript.RunStep = 5000;
					break;
				case "pblv_random(Clone)":
					// The integer Range excludes its upper bound, so with 32 levels it returns 0
					// to 31.
					int sel = UnityEngine.Random.Range(0,LevelScript.MaxLevel[0]);
					MenuScript.SelLevel = sel;
					Application.LoadLevel("MainGame");
					
					break;
				case "pblv_menu(Clone)":
					LevelScript.RunStep = 9900;
					break;
				default:
					break;
				}
				CheckRayTime = 0.2f;
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			// Releasing the button clears the 0.2 s lockout at once, so the next tap is accepted.
			CheckRayTime = -0.01f;
		}
	}
	 
	/// <summary>
	/// Keys have the form "RecordTime{ret}_{n}", such as "RecordTime0_5". Missing keys read as 0,
	/// and negative values are clamped to 0.
	/// </summary>
	void ReadRecord(int ret)
	{
		int max = 200;
		for (int n=0;n<max;n++)
		{
			string base_name = "RecordTime" + ret + "_" + n;
			RecordTime[n] = PlayerPrefs.GetFloat(base_name);
			if (RecordTime[n] <= 0.0f)
			{
				RecordTime[n] = 0.0f;
			}
			
			base_name = "RecordCount" + ret + "_" + n;
			RecordCount[n] = PlayerPrefs.GetInt(base_name);
			if (RecordCount[n] <= 0)
			{
				RecordCount[n] = 0;
			}
		}
	}
	/// <summary>
	/// Keeps the lowest time, ignoring times under 5 and treating stored values under 5 as unset.
	/// With a stored 0, a time of 12 is saved; a later 20 leaves 12 in place. The play count stops
	/// at 999999.
	/// </summary>
	void WriteRecord(int ret,int rel,float val)
	{
		if (val < 5.0f)
		{
			return;
		}
		string base_name = "RecordTime" + ret + "_" + rel;
		
		float old = PlayerPrefs.GetFloat(base_name);
		if (old < 5.0f || val < old)
		{
			PlayerPrefs.SetFloat(base_name,val);
		}
		
		base_name = "RecordCount" + ret + "_" + rel;
		int cnt = PlayerPrefs.GetInt(base_name);
		if (cnt < 999999)
		{
			cnt++;
			PlayerPrefs.SetInt(base_name,cnt);
		}
	}
	private void ShowNameAndArrow(int rep)
	{
		// The 3D buttons go to the edges of the main camera's view, clear of the preview cameras'
		// rects, so a tap on a button is not also read as a preview tap.
		MenuLeftObj = (GameObject)Instantiate(Resources.Load("Level/pblv_left"), Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.05f, Screen.height*0.5f, 10.0f)), Quaternion.identity);
		MenuRightObj = (GameObject)Instantiate(Resources.Load("Level/pblv_right"), Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.95f, Screen.height*0.5f, 10.0f)), Quaternion.identity);
		MenuRandomObj = (GameObject)Instantiate(Resources.Load("Level/pblv_random"), Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.5f, Screen.height*0.95f, 10.0f)), Quaternion.identity);
		MenuHomeObj = (GameObject)Instantiate(Resources.Load("Level/pblv_menu"), Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.5f, Screen.height*0.05f, 10.0f)), Quaternion.identity);
	}
	
	private Vector2 firstPressPos;
	private Vector2 secondPressPos;
	private Vector2 currentSwipe;			// The vector representing the players swipe
	
	/// <summary>
	/// Classifies a drag by its normalized vector, requiring the other axis to lie within ±0.5. A
	/// drag of (30,-100) normalizes to about (0.29,-0.96) and counts as down. A 45° diagonal, near
	/// 0.71 on both axes, matches no direction.
	/// </summary>
	private void Swipe()
	{
		
		if(Input.GetMouseButtonDown(0))
		{
			firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			Debug.Log ("firstPressPos " + firstPressPos);
		}
		if(Input.GetMouseButtonUp(0)) 
		{
			secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
			currentSwipe.Normalize();
			
			if(currentSwipe.y > 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f)
			{
				Debug.Log("up swipe");
			}
			if(currentSwipe.y < 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f)
			{
				Debug.Log("down swipe");
			}
			if(currentSwipe.x < 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
			{
				Debug.Log("left swipe");
			}
			if(currentSwipe.x > 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
			{
				Debug.Log("right swipe");
			}
		}
	}

	/// <summary>
	/// Both tap handlers stay off until BusyTime expires.
	/// </summary>
	void OnGUI ()
	{
		if (BusyTime <= 0.0f)
		{
			Checkray();
			CheckObjRay();
		}
	}
}
