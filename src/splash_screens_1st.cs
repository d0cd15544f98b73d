/*
 * Runs at launch: shows a logo matched to the screen resolution, optionally runs an xpromo landing
 * page, then switches to a second logo and loads "gamescene". Start picks and scales the texture
 * and creates the page. Update reads the first touch and moves ccr from 0 (wait for the page) to 2
 * (forward input until the page is minimized or gone) to 3 (load). The scene load can be handed to
 * the loadLevel coroutine until the main OBB file exists.
 */
using System;
using UnityEngine;
using System.Collections;

 [Serializable]
    public class splash_screens_1st : MonoBehaviour
    {
	  public int ccr;
	  public float tm;
	  public atlas al_splash;
	  public bool is_nmlogo;
	  public int landingpage_ui;


public virtual void Start()
{
int sh=Screen.height;
print ("Awake first logo screen;  sh="+sh);
ccr=0; tm=0;
is_nmlogo=false;
bool isAndroid=Application.platform==RuntimePlatform.Android;
if (Application.platform==RuntimePlatform.OSXEditor) isAndroid=true;
// Heights outside this list fall back to the 1024 texture. Android, and the macOS editor treated
// as Android, then override it to 320.
switch (sh)
      { 
	  case 480: break; 
	  case 960: break; 
	  case 1024: break; 
	  case 2048: break;
      case 1136: break;
	  default: sh=1024; break;
      }//end switch  
	  
if (isAndroid) 
	{
	sh=320;
	}
	  
al_splash =atlas.create(transform,new Vector3(0,0,0),(Texture2D)Resources.Load("tex/gui/g5logo"+sh,typeof(Texture2D)),1);
al_splash.make_fullatlas();
if (isAndroid) 
	{
	Screen.orientation=ScreenOrientation.LandscapeLeft;
	float h=Screen.height;
	float w=Screen.width;
	// Widens the logo on screens wider than 3:2. For example, 1920 by 1080 gives 1.778/1.5 ≈
	// 1.185, so the scale is 960/320 × 1.185 ≈ 3.56. Narrower screens keep 1.
	float xscl=w/h/1.5f;
	if (xscl<1) xscl=1;
	al_splash.SetScale(960f/sh*xscl);
	}
else al_splash.SetScale(960f/sh);
print ("world.g_xscl()="+world.g_xscl());
al_splash.Awake();


   world.init_xpromo(); // Initialize XPromo lib
   landingpage_ui=  xpromo.CreateLandingPageUI(); // Add Custom LandingPage to scene
   print("show landingpage_ui = "+landingpage_ui);
   if (Application.platform==RuntimePlatform.OSXEditor) landingpage_ui=0;
   // With no landing page the screen returns to portrait, and case 0 moves on at once.
   if (landingpage_ui==0) Screen.orientation=ScreenOrientation.Portrait;

} //end start()

public virtual void Update()
{
 tm+=Time.deltaTime;
 int ttouch=0;
 Vector2 tpt=new Vector2();
if (Input.touchCount!=0) 
 	 { 
	 // Only touch 0 counts: 1 means began, 2 held or moved, 3 ended or canceled, and 0 no touch.
	 if (Input.GetTouch(0).phase==TouchPhase.Began) ttouch=1;
	 else if (Input.GetTouch(0).phase==TouchPhase.Canceled || Input.GetTouch(0).phase==TouchPhase.Ended) ttouch=3;
     else if (Input.GetTouch(0).phase==TouchPhase.Stationary || Input.GetTouch(0).phase==TouchPhase.Moved) ttouch=2;
	 tpt=Input.GetTouch(0).position;
     if (ttouch!=0) print("ml="+ttouch);
 	}
// Back dismisses the landing page and jumps straight to the dortador logo stage.
if (Input.GetKeyDown(KeyCode.Escape))
{
if (landingpage_ui!=0) {xpromo.DestroyUI(landingpage_ui); landingpage_ui=0;  Screen.orientation=ScreenOrientation.Portrait;}
ccr=2;
} 
 switch (ccr) {
	case 0: {
			if (landingpage_ui==0 || xpromo.GetUIState(landingpage_ui)==xpromo.STATE.Maximized)
				{ ccr=2; tm=0; print("Show xpromo LandingPage"); }
			else if (tm>20 || ttouch==3) ccr=2;
		}  
     break;
   case 2: { 
			 if (ttouch>0 && landingpage_ui>0)
    				{
    		
 					if (ttouch==1) xpromo.OnPointerPressed(landingpage_ui,(int)tpt.x,(int)tpt.y);
		          	else if (ttouch==2) xpromo.OnPointerMoved(landingpage_ui,(int)tpt.x,(int)tpt.y);
		            else if (ttouch==3) xpromo.OnPointerReleased(landingpage_ui,(int)tpt.x,(int)tpt.y);
			    	
			    	}

			// With no page this passes in the same frame, so Escape or a missing page goes
			// straight to the logo swap. is_nmlogo limits the swap to one time.
			if (landingpage_ui==0 || xpromo.GetUIState(landingpage_ui)==xpromo.STATE.Minimized)  
				{
				  ccr++; tm=0;
				  print("stop landing.");
			  	  if (landingpage_ui!=0) {xpromo.DestroyUI(landingpage_ui); landingpage_ui=0; Screen.orientation=ScreenOrientation.Portrait;}
				if (!is_nmlogo) 
					{
				   is_nmlogo=true;
				   al_splash.SetTexture((Texture2D)Resources.Load("tex/gui/dortador_23",typeof(Texture2D)));
				   al_splash.make_fullatlas();
				   al_splash.SetScale(1);
				   al_splash.SetVisible(true); 
					}
				}
		  break;}  
   case 3: { 
	       // ccr moves to 4 first, so this case runs once even when it returns early. No later
	       // case exists, so Update then does nothing more.
	       ccr++; tm=0;
		   print ("load game scene");
	       if (!GPCloudSaves.is_cloud_splitting) print ("no splitting - no stitch!");     
		   else {
		        if (!GooglePlayDownloader.RunningOnAndroid()) print("Use GooglePlayDownloader only on Android device!"); 
				else {
					string expPath = GooglePlayDownloader.GetExpansionFilePath();
					 if (expPath == null) { print("External storage is not available!"); }
					  else
					    { 
						string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath); 
						// The main OBB is not present yet: a fetch is requested and loadLevel
						// takes over the scene load, so the direct load below is skipped.
						if (mainPath == null) { GooglePlayDownloader.FetchOBB(); StartCoroutine(loadLevel()); print("start loading coroutine...");return;}										
						}
					}
		        }  
           Application.LoadLevel("gamescene");
		   break;}    
 } //end of switch ccr 
  	    	
}//end of Update()

  bool downloadStarted;

 protected virtual IEnumerator loadLevel() 
  {
  string mainPath=null;
  string expPath = GooglePlayDownloader.GetExpansionFilePath();
  while (true)
  	{
  	// Polls every half second, with no time limit, until the main OBB path resolves.
  	yield return new WaitForSeconds (0.5f);                                                                                  
  	mainPath = GooglePlayDownloader.GetMainOBBPath(expPath); 
	if (mainPath != null) break;
  	}// do while (download is not complete)
   // downloadStarted stops a second run of the coroutine from loading the file and the scene
   // again.
   if (!downloadStarted)               
	  {
	  downloadStarted=true;
	  string uri="file://"+mainPath;
	  print ("downloading "+uri);
	  WWW www=WWW.LoadFromCacheOrDownload(uri,0);  yield return www;
	  www.Dispose();
	  print ("loading sovsem complete");
	  Application.LoadLevel("gamescene");
	  }
  }
  
public virtual void OnGUI() {
		if (landingpage_ui!=0)
		xpromo.RenderUI(landingpage_ui);
}
  public virtual void Main() {} 

    } //end of splash_screens_1st
