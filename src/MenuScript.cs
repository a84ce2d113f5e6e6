/*
 * Runs a Unity main menu whose sizes scale with screen width against a 1920-pixel reference. Start
 * builds fonts and GUI styles and resets menu state. Update spawns a logo over its first two
 * frames, carries out any action queued in SelFunction, and handles Escape and taps for the
 * current MainPage. The button handlers and OnGUI's ad banner only queue actions by setting
 * SelFunction, MainPage and timers, and Update acts on those values on a later frame. Helper
 * methods read and write best levels and times in PlayerPrefs.
 */
using UnityEngine;
using System;
public class MenuScript : MonoBehaviour{
	

	GameObject manager;
	public GUISkin customSkin;
	
	public Texture2D myGUI_Dialog_Help;
	
	string Langauge;
	
	public static bool RankAccountDisable = false;
	
	GameObject MasManager;

	float AdDevScale;
	
	 /// <summary>
	 /// Start multiplies Scale and Scale2 by DevScale, so afterwards they hold screen-relative
	 /// factors; on a 960-wide screen Scale becomes 0.375.
	 /// </summary>
	 float Scale = 0.75f;
	 float ButtonScale = 0.15f;
	float DevScale = 1f;
	float Scale2 = 1f;
	
	Texture2D texture2DWeb;
	bool MyAdsLoadFlag;
	bool ShowMyAdsFlag;
	string MyAdsUrl;
	
	float MyAdsWidth, MyAdsHeight;
	float MyAdsStartX, MyAdsStartY;
	
	float TextTapStartX, TextTapStartY;
	
	Vector3 TextPos = Vector3.zero;
	
	void Awake(){
	}
	GameObject TextSlides0, TextSlides1;
	
	bool KeyPressFlag;
	float KeyPressTime;
	float KeyBusyTime;
	
	float StartRunTime;
	bool StartRunFlag;
	
	float CurrentRunTime;
	
	
	bool QuitMode;
	/// <summary>
	/// Page 0 is the main menu and page 4 the help dialog; Update also lets Escape leave page 2.
	/// </summary>
	int MainPage;
	/// <summary>
	/// Holds the action queued for Update: 1 loads the game level, 90 opens MyAdsUrl, and 0 means
	/// none. The buttons ignore presses while it is non-zero.
	/// </summary>
	int SelFunction;
	
	bool ShowRecordFlag;
	
	int SelMenuFunction;
	
	public static bool RankInitialFlag;
	
	GUIStyle smallFont;
	
	GUIStyle smallRedFont;
	
	float MainPageStartx, MainPageStarty;
	float MainPageWidth, MainPageHeight;
	
	float GuiSelPokerWidth, GuiSelPokerHeight;
	float GuiSelPokerStartX, GuiSelPokerStartY;
	
	float MainPage2Startx, MainPage2Starty;
	float MainPage2Width, MainPage2Height;
	
	GUIStyle style0, style1, style2, style3, style4, style5;
	GUIStyle style10, style11, style20, style21, style30, style31;
	
	Vector3 touchStart;
	float TextTopHeight;
	Quaternion quatAng;
	float StepCount;
	
	float RecordTimeOne;
	int MaxLevelOne;
	/// <summary>
	/// RecordTime has 30 slots, but ReadRecord fills only indices 0 to 24.
	/// </summary>
	float[] RecordTime;
	int[] MaxLevel;
	
	int CheckTapScreenFlag;
	bool AD_showFlag;
	bool ADMob_showFlag;
	public static bool InternetExistFlag;
	float TouchDisableTime;
	int GameOverFlag;
	/// <summary>
	/// While positive, this counts down in Update and returns to page 0 when it reaches zero; -1
	/// disables it.
	/// </summary>
	float ReturnMainTime;
	
	GUIStyle gs_Dialog_Help = new GUIStyle();
	GUIStyle gs99 = new GUIStyle();
	
	void Start(){
		
		// All sizes follow width only; a 1080-wide screen gives 0.5625.
		DevScale = Screen.width/1920f;
		
		AdDevScale = Screen.width/1920f;
		Scale *= DevScale;
		Scale2 *= DevScale;
		
		RecordTime = new float[30];
		MaxLevel = new int[10];
	
	
	smallFont = new GUIStyle();
	smallFont.normal.textColor = Color.white;
	
	smallFont.fontSize = (int)(50f*DevScale)	;
	
	
	smallRedFont = new GUIStyle();
	smallRedFont.normal.textColor = Color.red;
	smallRedFont.fontSize = (int)(50f*DevScale)	;	
		
		
        gs_Dialog_Help.normal.background = myGUI_Dialog_Help;
		

		GuiSelPokerWidth = 358.4f*Scale2;
		GuiSelPokerHeight = 77f*Scale2;
		// This sits 0.75 of the box width left of centre; at 1920 wide it is 960 - 268.8 = 691.2.
		GuiSelPokerStartX = Screen.width*0.5f-GuiSelPokerWidth*0.75f;
		GuiSelPokerStartY = 100f*Scale2;
		
		MainPage2Startx = Screen.width*0.5f - Screen.width*0.3f;
		MainPage2Starty = Screen.height*0.55f - Screen.height*0.20f;	
		MainPage2Width = Screen.width*0.6f;
		MainPage2Height = Screen.height*0.4f;
		
		

		
		// This position scales by height against a 1280 reference, unlike the width-based sizes.
		TextTapStartY = 310f*Screen.height/1280;
		TextTapStartX =  Screen.width*0.5f;

		TextTopHeight = 110f*Screen.height/1280;
		

		
		// These copies let font and size changes leave the skin asset untouched. The skin needs at
		// least 14 custom styles, and indices 6 and 7 are not used.
		style0  = new GUIStyle(customSkin.customStyles[0] );
		style1  = new GUIStyle(customSkin.customStyles[1] );
		style2  = new GUIStyle(customSkin.customStyles[2] );
		style3  = new GUIStyle(customSkin.customStyles[3] );
		style4  = new GUIStyle(customSkin.customStyles[4] );
		style5  = new GUIStyle(customSkin.customStyles[5] );
		style10  = new GUIStyle(customSkin.customStyles[8] );
		style11  = new GUIStyle(customSkin.customStyles[9] );
		
		style20  = new GUIStyle(customSkin.customStyles[10] );
		style21  = new GUIStyle(customSkin.customStyles[11] );
		style30  = new GUIStyle(customSkin.customStyles[12] );
		style31  = new GUIStyle(customSkin.customStyles[13] );
		int tmp;
		
		// The cast truncates, so a 1000-wide screen gives 16 * 0.52 = 8.33, which becomes 8.
		tmp = (int)(16f*Scale2)	;
		style0.fontSize = tmp	;
		style1.fontSize = tmp	;
		style2.fontSize = tmp	;
		style3.fontSize = tmp	;
		style4.fontSize = tmp	;
		style5.fontSize = tmp	;
		style10.fontSize = tmp	;
		style11.fontSize = tmp	;
		style20.fontSize = tmp	;
		style21.fontSize = tmp	;
		style30.fontSize = tmp	;
		style31.fontSize = tmp	;		
		
		// At Scale2 = 1 this is 76 (76.8 truncated), and the width below is 435 (435.2).
		tmp = (int)((128f*Scale2)*0.6f)	;
		style0.fixedHeight =tmp ; 
		style1.fixedHeight =tmp ;
		style2.fixedHeight =tmp ;
		style3.fixedHeight =tmp ;
		style4.fixedHeight =tmp ;
		style5.fixedHeight =tmp ;		
	
		
		tmp = (int)((512f*Scale2)*0.85f)	;
		style0.fixedWidth =tmp ; 
		style1.fixedWidth =tmp ;
		style2.fixedWidth =tmp ;
		style3.fixedWidth =tmp ;
		style4.fixedWidth =tmp ;
		style5.fixedWidth =tmp ;
		
		MainPageStartx = Screen.width*0.5f - style0.fixedWidth*0.5f;		
		// The group is centred horizontally, with its top 1.55 button heights above the screen
		// centre.
		MainPageStarty = Screen.height*0.5f - style0.fixedHeight*1.55f;	
		
		MainPageWidth = Screen.width*0.75f;
		MainPageHeight = Screen.width*0.65f;
		
		// At Scale2 = 1 the height is 89 (89.6) and the width 358 (358.4).
		tmp = (int)((128f*Scale2)*0.70f)	;
		
		style10.fixedHeight =tmp ; 
		style11.fixedHeight =tmp ;
		style20.fixedHeight =tmp ;		
		style21.fixedHeight =tmp ;
		style30.fixedHeight =tmp ;
		style31.fixedHeight =tmp ;		
		
		tmp = (int)((512f*Scale2)*0.70f)	;
		style10.fixedWidth =tmp ; 
		style11.fixedWidth =tmp ;
		style20.fixedWidth =tmp ;
		style21.fixedWidth =tmp ;
		style30.fixedWidth =tmp ;
		style31.fixedWidth =tmp ;		
		
		// This recomputes the MainPage2 origin so it is centred on style10's width.
		MainPage2Startx = Screen.width*0.5f - style10.fixedWidth*0.5f;		
		MainPage2Starty = Screen.height*0.5f - style10.fixedHeight*1.45f;	
		
		MainPage2Width = Screen.width*0.6f;
		MainPage2Height = Screen.height*0.4f;	
		
		
		GameOverFlag = 0;
		
		QuitMode = false;
		CheckTapScreenFlag = 0;
		

		
		
		StartRunFlag = false;
		StartRunTime = Time.time;
		
		SelFunction = 0;
		MainPage = 0;
		StepCount = 0.1f;
		
		MyAdsLoadFlag = false;
		
		Langauge = StartScript.Langauge;
		Debug.Log("Lang = "+Langauge);
		
        InternetExistFlag = false;

        // Only LAN reachability counts, so a carrier data connection leaves the flag false.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            InternetExistFlag = true;
        }
		
		ReturnMainTime = 0f;
		
        // RunStep is static and would otherwise keep its value from an earlier scene, so it is
        // reset here to rerun the logo sequence.
        RunStep = 0;
	}
	
    public static int RunStep;
	public static int SelLevel , SelPage, SelPageMax;
	void Update(){
		if(ReturnMainTime > 0){
			ReturnMainTime -= Time.deltaTime;
			if(ReturnMainTime <= 0f){
				if(MainPage != 0)
				MainPage = 0;
			}
		}	
		
	// SelFunction is cleared after each action so it runs once. Case 1 sets StartScript's banner
	// reload flag before changing scene.
	switch ( SelFunction){
		
		case 1 :

		
		StartScript.BannerViewReloadFlag = true;
		Application.LoadLevel("LevelClassic");
		SelFunction = 0 ;	
		break;

		case 90 :
		StepCount = 0.3f;
		SelFunction = 0 ;	
		Application.OpenURL(MyAdsUrl ) ;

		break;
		 
		
	}	
		
		if(StepCount >= 0){
			StepCount -= Time.deltaTime;
			
		}
		// Step 0 runs on the first Update and step 1 on the second; from step 2 onward nothing
		// happens.
		switch(RunStep){
		
		case 0:
			StartRunFlag = false;
			MainPage = 0;
			RunStep ++;
			
		break;
		
		
		case 1:
		Vector3 TextPos = new Vector3(0.2f, 1.25f, 2.0f);

		// The prefab must sit at Resources/Menu/logo. The rotation is reset to zero right after
		// instantiation, so quatAng does not affect the result.
		UnityEngine.Object ppre = Resources.Load("Menu/logo");

		
		TextSlides0 = ((GameObject)Instantiate(ppre, TextPos, quatAng));
		TextSlides0.transform.eulerAngles = Vector3.zero;	
		RunStep ++;
		
		break;
		}
		
		// KeyBusyTime debounces input, so a tap or key that just changed page is not handled
		// again.
		if(KeyBusyTime >=0){
			KeyBusyTime -= Time.deltaTime;
		}

		// A click on the help page returns to the menu once the 0.75 s delay set by OnButtonHelp
		// has passed.
		if(MainPage == 4 ){
		if((KeyBusyTime <=0 )  && Input.GetMouseButtonDown(0)){
			MainPage = 0;
			StepCount = 1f;
			return;
		}
		}
		
		
		
		bool CheckKeyFlag = false;

		
		// Escape quits from the main menu; on page 2 it returns to the menu and blocks input for
		// 0.3 s.
		if(MainPage == 0 ){
			if((KeyBusyTime <=0 ) && Input.GetKeyDown(KeyCode.Escape)){
				QuitMode = true;
				Application.Quit ();			
			}
		}else 	if(MainPage == 2  ){

		
		
			if( (KeyBusyTime <=0)){
				if(Input.GetKeyDown(KeyCode.Escape) ){
					CheckKeyFlag = true;
				}
				
				if(CheckKeyFlag){
					ReturnMainTime = -1f;
					MainPage = 0;	
					KeyBusyTime = 0.3f;			
					return;
				}
				
					
				}

		}else 	if(MainPage == 4  ){

		
		
			if( (KeyBusyTime <=0)){
				if(Input.GetMouseButtonDown(0) ){
					CheckKeyFlag = true;
				}
				
				if(CheckKeyFlag){
					ReturnMainTime = -1f;
					MainPage = 0;	
					KeyBusyTime = 0.3f;			
					return;
				}
				
					
				}

		}		
	}

	/// <summary>
	/// Group sel = rep / 2, and odd rep values read the upper 25 entries. For rep = 5, sel is 2
	/// with offset 25, so keys RecordTime02_25 to RecordTime02_49 fill RecordTime[0..24]. Absent
	/// keys read as 0, and negative values are clamped to 0.
	/// </summary>
	void ReadRecord(int rep){
	
		int Loop;
		
		int sel = rep /2;
		
		
		string Str = "MaxLevel"+sel;
		
		Debug.Log("str =" + Str); 
		
		
		MaxLevel[sel] = PlayerPrefs.GetInt(Str);
		if(MaxLevel[sel] <= 0){
			MaxLevel[sel] = 0;
		}
		

		
		
		int offset = 0;
		if((rep & 1 )!= 0){
			offset = 25;
		}
		

		
		for (Loop = 0; Loop < 25; Loop++){
		
			int dp = Loop + offset;
			Str = "RecordTime0"+sel + "_"+dp;
			
			
			
			RecordTime[Loop] = PlayerPrefs.GetFloat(Str);
			if(RecordTime[Loop] <= 0){
				RecordTime[Loop] = 0;
			}
		
		}
		
		
		
		
		
	}
	
	
	
	/// <summary>
	/// Saves rel as MaxLevel&lt;rep&gt; when it is at least the cached MaxLevel[rep]. Saves val
	/// under RecordTime0&lt;rep&gt;_&lt;rel&gt; only when it is below RecordTimeOne. Returns true
	/// in every case.
	/// </summary>
	bool WriteRecord(int rep, int rel, float val ){
		string Str;
	
		if(rel >= MaxLevel[rep]){
		Str = "MaxLevel"+rep;
		
		
		PlayerPrefs.SetInt(Str,rel);
		}
		
		if(val < RecordTimeOne){		
		Str = "RecordTime0"+rep + "_"+rel;
		
		PlayerPrefs.SetFloat(Str,val);
		}
		

		
		return true;
	}
	
	/// <summary>
	/// This works only from the main menu with no action pending; Update then loads the level on
	/// its next frame.
	/// </summary>
	public void OnButtonPlay (){
	
		if(MainPage != 0)
			return;	
		
		if(	SelFunction != 0)
			return;		
			
		StepCount = 0.5f;
		SelLevel = 0;
		SelFunction = 1;
		
		Debug.Log("start Play");
	}
	
	
	public void OnButtonHelp (){
	
		if(MainPage != 0)
			return;	
		
		if(	SelFunction != 0)
			return;			
			
			// The 0.75 s busy time stops the click that opened help from closing it at once.
			KeyBusyTime = 0.75f;			
			MainPage = 4;
		StepCount = 0.5f;
		Debug.Log("start help");
		
	}	
	void OnGUI(){
		
		GUIStyle TapStyle = new GUIStyle(GUI.skin.button);
		
		if(MainPage == 0){


			// The banner is centred and scaled by AdDevScale; a 600-pixel texture on a 960-wide
			// screen is drawn 300 wide at x = 330.
			if(MyAdsLoadFlag){
				
				if(GUI.Button(new Rect(Screen.width/2f - texture2DWeb.width/2f * AdDevScale, 0, texture2DWeb.width * AdDevScale, texture2DWeb.height * AdDevScale),string.Empty, gs99)) {
					
				Debug.Log("Loadurl");
				
					StepCount = 0.5f;
					SelFunction = 90;
					return;
					
				}
				
			}
			

		}else if(MainPage == 4){
			
			// The dialog is 75% of the screen width, and its height keeps the texture's aspect
			// ratio. For example, a 1000x800 texture on a 1080-wide screen gives ratio 1000 / 810
			// = 1.2346 and height 648. Clicks are absorbed here, and Update closes the dialog.
			float Dwidth2 = Screen.width*0.75f;
			
			float Dwidth = Dwidth2/2;
			float ratio = myGUI_Dialog_Help.width / Dwidth2;
			float Dheight = myGUI_Dialog_Help.height / ratio;
            if (GUI.Button(new Rect(Screen.width * 0.5f - Dwidth,Screen.height*0.5f - Dheight / 2,Dwidth2,Dheight), string.Empty, gs_Dialog_Help))
            {
            }		
		
		}
		
		
	

	}
	
	
	/// <summary>
	/// Stores val under the AdsWorkFlag key.
	/// </summary>
	void WriteRecord_AdsWorkFlag (int val){

		
		string Str = "AdsWorkFlag";
		

		
		PlayerPrefs.SetInt(Str,val);
	}
	
}
