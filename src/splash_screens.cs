/*
 * Shows a full-screen logo under the GUI root and, once started, destroys itself and calls
 * world.w.start_interface. create and Start both run init and then sstart, and Update does nothing
 * until is_started is set. Update steps a stage counter ccr: cases 0 and 2 wait on an xpromo
 * landing page and pass pointer input to it. init enters at stage 3.
 */
using System;
using UnityEngine;

 [Serializable]
    public class splash_screens : MonoBehaviour
    {
	   
	 [NonSerialized] static public   splash_screens w;

	  public bool is_started;
	 public int ccr;
	 public float cr_tm; 
	 public bool is_nmlogo;
	 public atlas al_splash;
	 public int landingpage_ui;
	 
	static public  void create()
	{
	// Builds a new splash only if none is registered in w yet.
	if (!w)
		{
		GameObject g=new GameObject();  
		g.transform.parent=control.w.gui_place;
		g.transform.localPosition =new Vector3(0,0,0);
		splash_screens ss=g.AddComponent(typeof(splash_screens)) as splash_screens;
		ss.init();
		sstart();
		} 
	} //end of create()
	
	public virtual void init ()
	{
	 // In the macOS editor the splash is dropped unless world.is_logoineditor is set, and w is
	 // left unassigned.
	 if (Application.platform==RuntimePlatform.OSXEditor && !world.is_logoineditor) {Destroy (gameObject);return;} 
	w=this;                   
	ccr=0; cr_tm=0;
	int sh=Screen.height;
	switch (sh)
      { 
	  case 480: break; 
	  case 960: break; 
	  case 1024: break; 
	  case 2048: break;
      case 1136: break;
	  default: sh=1024; break;
      }//end switch  

	
 // logo    
	 
    al_splash =atlas.create(transform,new Vector3(0,0,0),(Texture2D)Resources.Load("tex/gui/dortador_23",typeof(Texture2D)),1);
	al_splash.make_fullatlas(); al_splash.Awake();
 //end of logo    
	ccr=3;
	 is_started=false;        
	}

	static public void sstart() 
	    {
		print ("start splscr");
		w.is_started=true;
		}
	
	public virtual void Start () 
	{
	// sstart is called only if init actually assigned w. init skips that when it destroys itself
	// in the editor.
	if (w==null) 
		{
		init();
		if (w!=null) sstart();
		}
	}
	
	public virtual void Update () 
	{
	if (!is_started) return;
	cr_tm+=Time.deltaTime;
	// control.ml is read as 1 for press, 2 for move and 3 for release, as case 2 forwards it.
	int ttouch=control.ml;
	switch (ccr) {
	case 0: {
			if (xpromo.GetUIState(landingpage_ui)==xpromo.STATE.Maximized)
				{ ccr=2; cr_tm=0; print("Show xpromo LandingPage"); }
			else if (cr_tm>20 || ttouch==3) {ccr=2;} break;
		}
	case 2: { 
			if (ttouch>0)
    		{
    		Vector2 tpos=control.mp_cl;
 			if (ttouch==1) xpromo.OnPointerPressed(landingpage_ui,(int)tpos.x,(int)tpos.y);
			else if (ttouch==2) xpromo.OnPointerMoved(landingpage_ui,(int)tpos.x,(int)tpos.y);
			else if (ttouch==3) xpromo.OnPointerReleased(landingpage_ui,(int)tpos.x,(int)tpos.y);
			}
			if (xpromo.GetUIState(landingpage_ui)==xpromo.STATE.Minimized)
				{
				  ccr++; cr_tm=0; 
				  print("stop landing.");
				  xpromo.DestroyUI(landingpage_ui); landingpage_ui=0;
		          Screen.orientation=ScreenOrientation.Portrait;
				}
			if (!is_nmlogo) 
				{
			   is_nmlogo=true;
			   al_splash.SetTexture((Texture2D)Resources.Load("tex/gui/dortador_23",typeof(Texture2D)));
			   al_splash.make_fullatlas();
			   al_splash.SetVisible(true);
				}

		  break;}
	case 3: {
		    // Any positive elapsed time passes, so this fires on the first started frame with a
		    // nonzero frame time.
		    if (cr_tm>0) 
				  {  
				  Destroy(gameObject);
				  world.w.start_interface(); //запускаем область как уже полноценную 
				  break;
				  } //уничтожение заставки
			break;}	 
	 } //end of switch ccr     
    }//end of Update()
	
	
	public virtual void OnGUI() {
		if (landingpage_ui!=0)
		xpromo.RenderUI(landingpage_ui);
}
	 public virtual void Main() {} 
    
    } //end of splash_screens
