/*
 * Counts game events toward achievements and submits achievements and leaderboard scores, either
 * through Unity's Social API or through GameCircle calls when world.is_andr_amzn is set. Event
 * counts and a reported flag per achievement live in PlayerPrefs, so progress survives restarts
 * and each achievement is reported at most once. Calls made while the local user is not signed in
 * are not counted; they are stored in the static try* fields instead. Instances of the class are
 * UI labels that fade in, hold while lt is positive, then fade out and remove themselves.
 */
using UnityEngine;

[System.Serializable]
public class acheivement : MonoBehaviour
{
	[System.NonSerialized]
	public static UnityScript.Lang.Array achvs;
	[System.NonSerialized]
	public static int ach_cnt=0;

	[System.NonSerialized]
	public static int c_tch;

	/// <summary>
	/// Records one occurrence of the event behind _nm. Under world.is_android or world.is_andr_nook
	/// it returns null at once and stores nothing.
	/// </summary>
	public static acheivement acheive(ach_n _nm)
	{
       if(world.is_android||world.is_andr_nook)
        return null;   
       
       if(achvs==null)
		achvs=new UnityScript.Lang.Array();
		
		acheivement rg=null;

        // When the user is not signed in, only the last request is kept; each new call overwrites
        // it and no count is added.
        if(!Social.localUser.authenticated)
        {
           tryacheivement_nm=_nm;
           is_tryacheivement=true;
        }
        else
        {

		bool bl_mem=false;

		string aname=string.Empty;
		string idname=string.Empty;

		int mem_pl=0;
		int mem_cnt=0;

		// Maps the enum to its PlayerPrefs key (aname), the number of events needed (mem_cnt) and
		// the id sent to the service (idname).
		switch (_nm) 
		{
		case ach_n.ache_Good_Jelly:
		  aname="ache_Good_Jelly";
		  mem_cnt=1;
		  mem_pl=20;
		  idname=world.is_andr_amzn ?"goodjelly":"grp.com.norralia.grnjl.Good_Jelly";
		  break;
		  
		case ach_n.ache_Excellent_Jelly:
		  aname="ache_Excellent_Jelly";
		  mem_cnt=1;
		  mem_pl=25;
		  idname=world.is_andr_amzn ?"excellentjelly":"grp.com.norralia.grnjl.Excellent_Jelly";
		  break;
		  
		case ach_n.ache_Master_Jelly:
		  aname="ache_Master_Jelly";
		  mem_cnt=1;
		  mem_pl=30;
		  idname=world.is_andr_amzn ?"masterjelly":"grp.com.norralia.grnjl.Master_Jelly";
		  break;

		case ach_n.ache_Good_Jelly_drifter:
		  aname="ache_Good_Jelly_drifter";
		  mem_cnt=50;
		  mem_pl=20;
		  idname=world.is_andr_amzn ?"goodjellydrifter":"grp.com.norralia.grnjl.Good_Jelly_drifter";
		  break;
		  
		case ach_n.ache_Excellent_Jelly_drifter:
		  aname="ache_Excellent_Jelly_drifter";
   		  mem_cnt=100;
		  mem_pl=25;
		  idname=world.is_andr_amzn ?"excellentjellydrifter":"grp.com.norralia.grnjl.Excellent_Jelly_drifter";
		  break;
		  
		case ach_n.ache_Master_Jelly_drifter:
		  aname="ache_Master_Jelly_drifter";
		  mem_cnt=300;
		  mem_pl=30;
		  idname=world.is_andr_amzn ?"masterjellydrifter":"grp.com.norralia.grnjl.Master_Jelly_drifter";
		  break;

		case ach_n.ache_Trampoline_Fan:
		  aname="ache_Trampoline_Fan";
		  mem_cnt=50;
		  mem_pl=40;
		  idname=world.is_andr_amzn ?"trampolinefan":"grp.com.norralia.grnjl.Trampoline_Fan";
		  break;
		  
		case ach_n.ache_Trampoline_Master:
		  aname="ache_Trampoline_Master";
		  mem_cnt=100;
		  mem_pl=45;
		  idname=world.is_andr_amzn ?"trampolinemaster":"grp.com.norralia.grnjl.Trampoline_Master";
		  break;

		case ach_n.ache_Teleportation_Fan:
		  aname="ache_Teleportation_Fan";
		  mem_cnt=100;
		  mem_pl=50;

		  idname=world.is_andr_amzn ?"teleportationfan":"grp.com.norralia.grnjl.Teleportation_Fan";
		  break;
		  
		case ach_n.ache_Teleportation_Master:
		  aname="ache_Teleportation_Master";
		  mem_cnt=300;
		  mem_pl=55;
		  idname=world.is_andr_amzn ?"teleportationmaster":"grp.com.norralia.grnjl.Teleportation_Master";
		  break;

		case ach_n.ache_Electroshock_Fan:
		  aname="ache_Electroshock_Fan";
		  mem_cnt=50;
		  mem_pl=40;
		  idname=world.is_andr_amzn ?"electroshockfan":"grp.com.norralia.grnjl.Electroshock_Fan";
		  break;
		  
		case ach_n.ache_Electroshock_Addict:
		  aname="ache_Electroshock_Addict";
		  mem_cnt=100;
		  mem_pl=45;
		  idname=world.is_andr_amzn ?"electroshockaddict":"grp.com.norralia.grnjl.Electroshock_Addict";
		  break;

		case ach_n.ache_Cakes_Levels:
		  aname="ache_Cakes_Levels";
		  mem_cnt=1;
		  mem_pl=70;
		  idname=world.is_andr_amzn ?"cakeslevels":"grp.com.norralia.grnjl.Cakes_Levels";
		  break;
		  
		case ach_n.ache_Cakes_Candy_Hunt:
		  aname="ache_Cakes_Candy_Hunt";
		  mem_cnt=1;
		  mem_pl=75;
		  idname=world.is_andr_amzn ?"cakescandyhunt":"grp.com.norralia.grnjl.Cakes_Candy_Hunt";
		  break;

		case ach_n.ache_Chocolate_Levels:
		  aname="ache_Chocolate_Levels";
		  mem_cnt=1;
		  mem_pl=70;
		  idname=world.is_andr_amzn ?"chocolatelevels":"grp.com.norralia.grnjl.Chocolate_Levels";
		  break;
		  
		case ach_n.ache_Chocolate_Candy_Hunt:
		  aname="ache_Chocolate_Candy_Hunt";
		  mem_cnt=1;
		  mem_pl=80;
		  idname=world.is_andr_amzn ?"chocolatecandyhunt":"grp.com.norralia.grnjl.Chocolate_Candy_Hunt";
		  break;


		case ach_n.ache_Waffles_Levels:
		  aname="ache_Waffles_Levels";
		  mem_cnt=1;
		  mem_pl=70;
		  idname=world.is_andr_amzn ?"waffleslevels":"grp.com.norralia.grnjl.Waffles_Levels";
		  break;
		  
		case ach_n.ache_Waffles_Candy_Hunt:
		  aname="ache_Waffles_Candy_Hunt";
		  mem_cnt=1;
		  mem_pl=90;
		  idname=world.is_andr_amzn ?"wafflescandyhunt":"grp.com.norralia.grnjl.Waffles_Candy_Hunt";
		  break;

		case ach_n.ache_Looser:
		  aname="ache_Looser";
		  mem_cnt=50;
		  mem_pl=50;
		  idname=world.is_andr_amzn ?"looser":"grp.com.norralia.grnjl.Looser";
		  break;
		  
		case ach_n.ache_Inveterate_Looser:
		  aname="ache_Inveterate_Looser";
		  mem_cnt=100;
		  mem_pl=65;
		  idname=world.is_andr_amzn ?"inveteratelooser":"grp.com.norralia.grnjl.Inveterate_Looser";
		  break;
		}



		// A stored 1 means the achievement was already reported, so later calls skip counting and
		// reporting.
		int b_reported=PlayerPrefs.GetInt(aname,0);

		if(b_reported==0)
		{

		// The running count is saved before the threshold test, so it grows across sessions. For
		// example, ache_Good_Jelly_drifter has mem_cnt 50: the call that reads 49, adds one and
		// stores 50 reports it.
		int cnt=PlayerPrefs.GetInt(aname+"_cnt",0);
		
		
		cnt+=1;
		
		PlayerPrefs.SetInt(aname+"_cnt",cnt);
		
		if(cnt>=mem_cnt)
		{
			bl_mem=true;
			
			print("achid: "+idname);
            // The Social path reports 100 percent, because reporting waits until the count reaches
            // the target, and asks iOS to show its own completion banner.
            if(!world.is_andr_amzn)
            {
			 Social.ReportProgress(idname,100,ach_result);
			 UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
			}


			// Also passes a text line naming the achievement id to xpromo on every platform.
			xpromo.Report("!achievement('"+idname+"')\n");
			
			print(aname+" token at "+cnt);
			
			// Sets the reported flag so this branch never runs again for this achievement.
			PlayerPrefs.SetInt(aname,1);
		}
		else
		{
			print(aname+" counted to "+cnt);
		}

        // GameCircle gets partial progress on every counted call; with cnt 25 and mem_cnt 50 that
        // is 25*100/50 = 50 percent.
        if(world.is_andr_amzn) GameCircle.updateAchievementProgress(idname,(cnt*100f)/mem_cnt);
        
		}

		if(bl_mem&&!bl_mem)
		{

		GameObject go_tmp=new GameObject();

		go_tmp.name="view_acheivement";
		
		go_tmp.transform.parent=control.w.gui_place;

		go_tmp.transform.localPosition=new Vector3(10,26-ach_cnt*5,0);
		
		rg=go_tmp.AddComponent(typeof(acheivement)) as acheivement;
		
		rg.anm=_nm;
		
		rg.achid_by_name(_nm);
		
		rg.aname=aname;

		rg.init();
		
		achvs.Add(rg);
		
		ach_cnt+=1;
		}
		
		// Writes the new count and flag to disk on every call made while signed in.
		PlayerPrefs.Save();
        }
		return rg;
	}
	
	
	
	/// <summary>
	/// Submits a score to the board picked by _rm; returns null on every path.
	/// </summary>
	public static object leaderboard_result(int _rm,int _scr)
	{
       if(world.is_android||world.is_andr_nook)
        return null;   

       string comenid=string.Empty;

       if(!Social.localUser.authenticated)
       {
           tryleaderboard_rm=_rm;
           tryleaderboard_scr=_scr;
           is_tryleaderboard=true;
       }
       else
       {

       // Only _rm values 0, 1 and 2 select a board; any other value leaves comenid empty and
       // nothing is sent.
       switch(_rm)
       {
       	case 0:
       	   comenid=world.is_andr_amzn ?"grnjlcakesamzn":"grp.com.norralia.grnjl.Cakes";
       	   break;
       	   
       	case 1:
       	   comenid=world.is_andr_amzn ?"grnjlchocolateamzn":"grp.com.norralia.grnjl.Chocolate";
       	   break;
       	   
       	case 2:
       	   comenid=world.is_andr_amzn ?"grnjlwafflesamzn":"grp.com.norralia.grnjl.Waffles";

       	   break;
       }
       
       print("set LB: "+comenid+" to: "+_scr);

       // Social.ReportScore answers asynchronously through lead_result; the GameCircle call gets
       // no callback here.
       if(comenid!=string.Empty)
        {
       	if(!world.is_andr_amzn)
       	   Social.ReportScore(_scr,comenid,lead_result);
       	else
           GameCircle.submitScore(comenid, _scr);
        }

     }
	
       return null;
	}


    /// <summary>
    /// Callback for a sign-in attempt; it only logs the user's name, id and underage flag or a
    /// failure.
    /// </summary>
    public static void auth_result(bool success)
    {
      if(success)
       Debug.Log("Authent successfully: "+Social.localUser.userName+
       " id: "+Social.localUser.id+
       " is_underage: "+Social.localUser.underage);
      else
       Debug.Log("GC Failed to authent");
      
    }
	
	public static void ach_result(bool success)
    {
      if(success)
       Debug.Log("Reported acheivement successfully");
      else
       Debug.Log("Failed to report acheivement");
    }

    public static void lead_result(bool success)
    {
      if(success)
       Debug.Log("Reported score successfully");
      else
       Debug.Log("Failed to report score");
    }

    /// <summary>
    /// Event handlers for GameCircle outcomes; the update and submit handlers forward to ach_result
    /// and lead_result, so both platforms log the same messages.
    /// </summary>
    public static void updateAchievementFailedEvent(string param)
   {
      Debug.Log("updateAchievementFailedEvent: " + param);
      ach_result(false);
   }

   public static void updateAchievementSucceededEvent()
   {
      ach_result(true);
   }

   public static void submitScoreFailedEvent(string param)
   {
      Debug.Log("submitScoreFailedEvent: " + param);
      lead_result(false);
   }

   public static void submitScoreSucceededEvent()
   {
      lead_result(true);
   }

   public static void serviceReadyEvent()
   {
      Debug.Log("serviceReadyEvent");
    }

   public static void serviceNotReadyEvent(string param)
    {
      Debug.Log("serviceNotReadyEvent: " + param);
    }

	/// <summary>
	/// Follows the first touch: with no touches c_tch resets to -1, and when untracked a touch
	/// whose tcond is 1 or 2 becomes the tracked one.
	/// </summary>
	public static bool touch_behaviour()
	{
       
		bool res=false;
		
		Vector2 in_pos=camcontrol.gcam.transform.position;

		
	   // While c_tch is 0 or more, touches are ignored until every finger lifts.
	   if(control.tcount()!=0)
	   {
		   if(c_tch>=0)
	       {}
	       else
	       {
	    	int ttch=control.ttouch(0);
	    	
	    	int tcond=control.tcond(ttch);
	    	
	    	if(tcond==1||tcond==2)
	    	{
               Vector2 tpos=control.tpos(ttch, 0); //first
	    	   c_tch=ttch;
	    	}
	       }
	    }
	    else
	     c_tch=(-1);
	     
	  return res;
	}

   /// <summary>
   /// Fills the caption and description shown on a label for the given achievement; aid is set to 0
   /// in every case.
   /// </summary>
   public virtual void achid_by_name(ach_n _anm)
   {
	   
	   switch (_anm) 
		{
		case ach_n.ache_Good_Jelly:
		   aid=0;
		   capt="Good Jelly";
		   desk="Collect 50 candies";
		  break;
		  
		case ach_n.ache_Excellent_Jelly:
		   aid=0;
		   capt="Excellent Jelly";
		   desk="Collect 100 candies";
		  break;
		  
		case ach_n.ache_Master_Jelly:
		   aid=0;
		   capt="Master Jelly";
		   desk="Collect 180 candies";
		  break;

		case ach_n.ache_Good_Jelly_drifter:
		   aid=0;
		   capt="Good Jelly drifter";
		   desk="Make 50 hops";
		  break;
		  
		case ach_n.ache_Excellent_Jelly_drifter:
		   aid=0;
		   capt="Excellent Jelly drifter";
		   desk="Make 100 hops";
		  break;
		  
		case ach_n.ache_Master_Jelly_drifter:
		   aid=0;
		   capt="Master Jelly drifter";
		   desk="Make 300 hops";
		  break;

		case ach_n.ache_Trampoline_Fan:
		   aid=0;
		   capt="Trampoline Fan";
		   desk="Jump on the Jelly biscuits 50 times";
		  break;
		  
		case ach_n.ache_Trampoline_Master:
		   aid=0;
		   capt="Trampoline Master";
		   desk="Jump on the Jelly biscuits 100 times";
		  break;

		case ach_n.ache_Teleportation_Fan:
		   aid=0;
		   capt="Teleportation Fan";
		   desk="Pass through 100 donut";
		  break;
		  
		case ach_n.ache_Teleportation_Master:
		   aid=0;
		   capt="Teleportation Master";
		   desk="Pass through 300 donut";
		  break;

		case ach_n.ache_Electroshock_Fan:
		   aid=0;
		   capt="Electroshock Fan";
		   desk="Receive 50 electric shocks";
		  break;
		  
		case ach_n.ache_Electroshock_Addict:
		   aid=0;
		   capt="Electroshock Addict";
		   desk="Receive 100 electric shocks";
		  break;


		case ach_n.ache_Cakes_Levels:
		   aid=0;
           capt="Cakes Levels";
		   desk="Complete all Cakes levels";
		  break;
		  
		case ach_n.ache_Cakes_Candy_Hunt:
		   aid=0;
		   capt="Cakes Candy Hunt";
		   desk="Collect all candies in all Cakes levels";
		  break;

		case ach_n.ache_Chocolate_Levels:
		   aid=0;
		   capt="Chocolate Levels";
		   desk="Complete all Chocolate levels";
		  break;
		  
		case ach_n.ache_Chocolate_Candy_Hunt:
		   aid=0;
		   capt="Chocolate Candy Hunt";
		   desk="Collect all candies in all Chocolate levels";
		  break;

		case ach_n.ache_Waffles_Levels:
		   aid=0;
		   capt="Waffles Levels";
		   desk="Complete all Waffles levels";
		  break;
		  
		case ach_n.ache_Waffles_Candy_Hunt:
		   aid=0;
		   capt="Waffles Candy Hunt";
		   desk="Collect all candies in all Waffles levels";
		  break;

		case ach_n.ache_Looser:
		   aid=0;
		   capt="Looser";
		   desk="Fall 50 times";
		  break;
		  
		case ach_n.ache_Inveterate_Looser:
		   aid=0;
		   capt="Inveterate Looser";
		   desk="Fall 100 times";
		  break;
		}
   }
   




	
	public string capt;
	public string desk;
	public string aname;
	
	public int aid;
	
	public ach_n anm;
	
	/// <summary>
	/// Current opacity of the label, from 0 to 1.
	/// </summary>
	public float al0=0;
	
	/// <summary>
	/// Seconds left before fading out starts; counts down in Update.
	/// </summary>
	public float lt;


	
   public atlas atl;
   public mlabel lb;
   
   /// <summary>
   /// Set when a request arrives while not signed in, together with the enum, board index or score
   /// that was asked for.
   /// </summary>
   [System.NonSerialized]
   public static bool is_tryacheivement=false;

   [System.NonSerialized]
   public static ach_n tryacheivement_nm;

   [System.NonSerialized]
   public static bool is_tryleaderboard=false;
   
   [System.NonSerialized]
   public static int tryleaderboard_rm;

   [System.NonSerialized]
   public static int tryleaderboard_scr;



   public virtual void init()
   {

   }
   
   /// <summary>
   /// Removes the label from achvs and lowers ach_cnt so labels created later take the freed
   /// vertical slot, then destroys its GameObject.
   /// </summary>
   public virtual void delete()
   {
   	achvs.Remove(this);
   	ach_cnt-=1;
   	
   	Destroy(gameObject);
   }
	
	/// <summary>
	/// Fades the label's atlas and text together each frame: up at 1.8 per second while lt is
	/// positive, down at 2.4 per second after.
	/// </summary>
	public virtual void Update () 
	{
		
	
	float dt=Time.deltaTime;

    bool flf=false;

    lt-=dt;
    // Fading out from full opacity takes about 1/2.4, or 0.42 seconds.
    if(lt<=0)
    {
      if(al0>0)
      {
        al0-=dt*2.4f;
        
        // flf is set only when a positive opacity drops below zero; a label whose al0 is still 0
        // when lt runs out never sets it.
        if(al0<0) {
    	  al0=0; 
    	 
    	 flf=true;
        }
    	
      }
      
      atl.SetAlpha(al0);
      lb.SetColor(new Color(0,0,0,al0));
    }
    else
    {
      // Fading in from 0 reaches 1 after about 0.56 seconds, after which the colors are no longer
      // updated.
      if(al0<1)
      {
        al0+=dt*1.8f;
        
        if(al0>1)
    	al0=1;
    	
    	atl.SetAlpha(al0);
      lb.SetColor(new Color(0,0,0,al0));
      }
    }
    
    // Deleting after the alpha updates lets the last frame draw fully transparent before the
    // object goes.
    if(flf)
    delete();
		
	}
}
