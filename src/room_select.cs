using System;
using UnityEngine;

[Serializable]
public class room_select : MonoBehaviour
{
	
	/// <summary>
	/// Default shift between adjacent packs; init overwrites it with 21 before any layout uses it.
	/// </summary>
	[NonSerialized] static public  float d_sh=11.2f; //дистанция шифта одной галактики
	[NonSerialized] static public  float t_stp0=0.29f;
	
	[NonSerialized] static public  room_select w;
	[NonSerialized] static public  float d_1sh; 
	/// <summary>
	/// c_tch is the touch slot being tracked, -1 when none; r_num is the index of the pack
	/// currently snapped to centre.
	/// </summary>
	[NonSerialized] static public  int r_num,r_gal,c_tch;   /////////// номер юзанной, если 20 то вернуть обратно
	[NonSerialized] static public Vector2 ct_pos;
	/// <summary>
	/// sh_y is the carousel offset, r_num*d_sh when snapped; csh_y is the drag since touch-down,
	/// clamped to ±d_sh; ash_y is the pending animated shift Update drains into sh_y.
	/// </summary>
	[NonSerialized] static public float sh_y,csh_y,dsh_y,mxsh_y,ash_y; 
	[NonSerialized] static public int snum; 		
	
	public Transform b_ground;
    public atlas al_backg;
	public gbutton gb_back;
	public bool is_frz;
	public bool is_show_newroom;
	public Transform galcam;
	public UnityScript.Lang.Array galaxys;
	public Vector2[] gn_pos,gn_scl;
    public float sp0;
    public int star_cnt;
    public bool is_autoshiftup; 
    [NonSerialized] static public  bool is_mmov,is_push,is_tched; 
	[NonSerialized] static public  float tched_tm; 
	[NonSerialized] static public  int tched_rm; 
	public bool is_gn_pop_anim;
	public float gn_pop_animt; 
	public float out_tm;	
	public atlas atl320;
	public float atm32;


    static public  void create()
	{
	GameObject k = (GameObject)Instantiate(Resources.Load("objs/roomsel_place"));  
	k.transform.parent = control.w.gui_place;
	k.transform.localPosition =new Vector3(0,0,0);
    world.w.is_helpmode=false; 
	w=k.GetComponent ("room_select") as room_select;
	w.init();
    } //end of static create()
	
    static public void clear()
	{
    if (w) 
	   {
	   if (w.gb_back) gbutton.remove_button(w.gb_back);
	   Destroy (w.b_ground.gameObject);
	   Destroy (w.gameObject);
	   w=null;
	   }    
   } //end of static clear()
   
   /// <summary>
   /// Queues a one-pack shift right unless already on the last pack; touch_behaviour ignores input
   /// until ash_y drains to zero.
   /// </summary>
   static public void make_autoshift()
      {
	  if (w && r_num<w.galaxys.length-1)
	     {
	     w.is_autoshiftup=true;
	     ash_y+=d_sh;
	     }
      }


/// проверяем тачи связанные с ярлыками и сдвигом
    static public bool touch_behaviour()
    {
     // No input while the fade-out runs (out_tm>0) or before init has set w.
     if (!w || w.out_tm>0) return false;
      bool ovt=false; Vector2 tpv=new Vector2();
      int t=-1,gnum=-1;
	if (w.is_autoshiftup) 
		{
        // Once the auto-shift has settled, the centred pack is treated as tapped so it opens
        // without a second touch.
        if (ash_y==0 && !is_tched) 
            {
            gnum=r_num; 
		    w.is_autoshiftup=false;
            }
        else return true;
        }	
	//какой тач был последним     
    if (!is_tched && control.tcount()!=0)
       {
       if (c_tch>=0) 
            {
            tpv=control.tpos(c_tch,0); //позиция прикоснувшегося пальца
		    //скорость анимации перехода между галактиками
		    float a1=1.33f;
		    // Past either end the drag gain drops from 1.33 to 0.34, giving a rubber-band
		    // resistance.
		    if (sh_y>mxsh_y ||!(sh_y>=0)) a1=0.34f;
		        //расчёт приращения сдвига
		 float dx=ct_pos.x-tpv.x; 
		 csh_y+=dx*a1; 
		 if (!(csh_y>=-d_sh)) csh_y=-d_sh;
         if (!(csh_y<=d_sh))  csh_y=d_sh;
		    //считаем долю приращения по напрвлению
		 if (!is_mmov)
		 { if (Mathf.Abs(csh_y)>0.8f) {is_mmov=true;csh_y=0;galaxy_can.selected=null;} }
		 else dsh_y+=dx*a1;
		 ct_pos=tpv;
		    //проверяем — не прекратил ли данный тач работать    
		 if (control.tcond(c_tch)==3 || control.tcond(c_tch)==0)
		    {
		    c_tch=-1; galaxy_can.selected=null;
		    if (is_mmov)
		    	{
			   // On release, the animated shift is sized to finish the page turn: with d_sh=21 and
			   // csh_y=-5, ash_y decreases by 16.
			   if (csh_y<-0.01f && r_num>0) ash_y-=d_sh+csh_y;
		       if (csh_y>0.01f && r_num<w.galaxys.length-1) ash_y+=d_sh-csh_y;
		       }
		    else { csh_y=0;}
  		    }
		 // A plain tap near the left (x<=-6) or right (x>=5) edge pages one pack, except on the
		 // bottom strip (y<=-10).
		 if (!is_mmov && c_tch==-1 && !(tpv.y<=-10))
		     {
		     if (tpv.x<=-6 && r_num>0) ash_y-=d_sh;
		     if (tpv.x>=5 && r_num<w.galaxys.length-1) ash_y+=d_sh; 
             }
		  is_push=false;
		  // A tap in the middle area selects the pack nearest the current offset, e.g. sh_y=43
		  // over d_sh=21 rounds to 2.
		  if (!(tpv.x<=-6) && !(tpv.x>=5) && !(tpv.y<=-9)) gnum=(int)Mathf.Round(sh_y/d_sh);
		       
		  if (is_mmov || ash_y!=0) galaxy_can.is_jmp_animation_prep=true;
		 }
       else      //если не 
	     {
		 int tt=control.ttouch(0);
		 // A new touch is adopted only in its began phase and only when no animated shift is
		 // pending.
		 if (control.tcond(tt)==1 && ash_y==0) { tpv=control.tpos(tt,0); c_tch=tt; ct_pos=tpv; } //просто берём слот первого тача
	     }//из ест.того слота               			   
      } else 
	   {
	   c_tch=-1; csh_y=0; is_mmov=false;
	   }
      //проверяем нажал ли мы на что-то одно из
	if (gnum>-1 && !is_mmov && ((galaxy_can)w.galaxys[gnum]).is_opened())  
	   {
	   tched_rm=gnum;	   
	   is_push=true;
	   galaxy_can.selected=(galaxy_can)w.galaxys[gnum]; galaxy_can.sel_ps=tpv;
	   // Selection fires on release; tched_tm delays the ghost/fade start by 0.3 s in Update.
	   if (c_tch<0)
	       { //если тач уже закончился то считаем нажатие засканным
		   is_push=false;
		   is_tched=true; tched_tm=0.3f; //запускаем отложенный старт проигрывателя
		   sounds.play(snd.sroom_sel);
		   }
	   }
   return ovt;  
   } //end of static touch_behaviour()

public virtual void init()
    {
    w=this; 
	snum=info_room.stars_all();
    float pscl=world.g_xscl();
 
	// Camera height is fixed at 15 units scaled by the world x-scale.
	galcam.camera.orthographicSize=15/pscl;
    d_sh=21.0f;

	//создаём фон
	GameObject m=new GameObject(); m.name="b_ground"; b_ground=m.transform;
	b_ground.parent=entity.ambience.transform;
	Vector2 an=new Vector2(6,1);
	al_backg =atlas.create_single(b_ground,texpack.tu_byname ("lvl_pack_back"),new Vector2(1,1),new Vector2(0,0.5f));	
	al_backg.transform.localPosition = new Vector3(-30*world.y2xk,0,0.7f);
	al_backg.SetTile(new Vector2(10,1));
	// Background scale factors are per device family; Android also divides by world.xscl.
	if (texpack.is_iPh5) al_backg.MulScale(1.109375f); else if (texpack.is_iPhone) al_backg.MulScale(0.9375f); 
	else if (texpack.is_android) al_backg.MulScale(0.9375f/world.xscl);
   //создаём и заполняем новые галактики
   is_show_newroom=true; 
   galaxys=new UnityScript.Lang.Array(); int k,gcnt=world.max_room; int cgls=0;
   if (world.is_freem_st)
	   {
	   // With is_freem_st one extra leading pack is built whose g_rm is one lower than the first,
	   // hence cgls=-1.
	   cgls--; gcnt++;
	   }
   if (is_show_newroom) gcnt++; //если нужно - плюсуем shadok
	//бежим по всем галактикам     
	galaxy_can cjj=null;
	for (k=0;k<gcnt;k++)
	{ //build all
	GameObject o=new GameObject();
	o.name="galaxy_src_"+k; o.layer=8;
	o.transform.parent=transform;		
	cjj=(galaxy_can)o.AddComponent(typeof(galaxy_can));		
	cjj.g_i=k+1; cjj.g_rm=cgls+k;
	// Starts the carousel on the pack matching the currently selected room.
	if (cjj.g_rm==world.w.room_cselected) r_num=k;
	if (is_show_newroom && k==gcnt-1) cjj.is_newroom=true;
    cjj.init();	
	galaxys.Add(cjj);		
	cjj.move_position(0,0);
	cjj.Update(); //принудительное обновление чтобы всё легло на свои места
	} //end build all
	print ("r_num="+r_num);
	sh_y=d_sh*r_num;
    mxsh_y=(galaxys.length-1)*d_sh; 
	is_push=false; is_tched=false;
	//обьект - кнопочка "назад"
	gb_back = gbutton.make_button(bcn_type.prev,menu_funcs.mf_selroom_back,new Vector2(1.19f,0.1f),control.w.gui_place,true,true);
	gb_back.transform.position = new Vector3((-6.5f)*world.y2xk,-15f/pscl+3,-20);
	gb_back.make_uplabel(world.string4key("lb_back"));
	world.t2accurate(gb_back.transform);
	//эффекты
	is_gn_pop_anim=true; gn_pop_animt=0;

	c_tch=-1;
	Update(); //принудительное обновление
	for (k=0;k<galaxys.length;k++) { cjj=(galaxy_can)galaxys[k]; cjj.Update(); } //апдейтим все галактики просто до кучи
	sounds.play_bg(snd_bg.smusic_menu,1f);

	}//end of init()
	
	static public void update_galaxylabels()
	    {
		snum=info_room.stars_all();
		print("w="+w);
		if (w)
		   { 	
		   print("snum="+snum);
           for (int k=0; k<w.galaxys.length; k++) 
           	{
           	galaxy_can cjj=(galaxy_can)w.galaxys[k];
  		   	cjj.update_label();
           	} //for all galaxys
		   }
		}//
		
public virtual void Update()
{
    float dt= Time.deltaTime;
	//крутим данные тача и ищем движения
    galaxy_can cjj=null;
    Vector3 v3;
    //обработка выхода  primer
    if (out_tm>0) { explore_out(); return; }
 
	//------------------------ просчёты --------------------------------
	//скольжение экрана - если смещается пальцем
	if (is_mmov && c_tch>=0) sh_y=(0+r_num)*d_sh+csh_y; 
    //самофинализация фонового автосдвига шелчком пальца вверх ли вниз                    
    if (Mathf.Abs(ash_y)>0)  
      { 
      // Each frame 20% of the remaining shift is applied, at least 0.12 and never past ash_y, e.g.
      // ash_y=21 moves 4.2.
      float tt=ash_y*0.2f; float mtt=0.12f;
          if (tt>0)   
            {  
            if (tt<mtt) tt=mtt ; if (tt>ash_y) tt=ash_y;
            } 
          else 
            {
            if (tt>-mtt) tt=-mtt ; if (tt<ash_y) tt=ash_y;
            } 
          sh_y+=tt; ash_y-=tt;
      if ((ash_y<d_sh*0.12f && ash_y>0) || (ash_y>-d_sh*0.12f && ash_y<0))
          { //это чтобы всё таки доходил
          // Within 12% of a page the rest is blended toward the nearest snap point so rounding
          // drift cannot leave it off-centre.
          var md=sh_y-Mathf.Round(sh_y/d_sh)*d_sh; //рассчитываем на сколько сдвинуто
          ash_y=ash_y*0.3f-md*0.7f; //добиваем рассчитанным остатком
          } 
      if (Mathf.Abs(ash_y)<0.05f) {ash_y=0; sh_y= Mathf.Round(sh_y/d_sh)*d_sh; } //довод                             
      }
	   
	//лимитируем раскачку 
	if (!(sh_y>=-d_sh*0.7f)) sh_y=-d_sh*0.7f; 
    else if (!(sh_y<=mxsh_y+d_sh*0.7f))  sh_y=mxsh_y+d_sh*0.7f;
	//считаем коэффициент приближения FULL IN-приближено UNCLEAR-удаённо-прищуриться
	float oj=sh_y/d_sh;
	// oj is clamped to 0..1, so only the move from the first to the second pack changes it.
	if (!(oj>=0)) oj=0; if (!(oj<=1)) oj=1;
	// пробегаемся по все галактикам, переставляем(перепозиционируем) в соответствии с текущем сдвигом, ухудшаем та что не по центру  
	 for (int k=0; k<galaxys.length; k++) 
    	{
  		cjj=(galaxy_can)galaxys[k];
		cjj.move_position(sh_y,oj);
    	}
    
	// двигаем подложку
    b_ground.position = new Vector3(-sh_y*0.7f,0,0); 

   // Snap logic runs only with no finger down and no animated shift, so it cannot fight a drag.
   if (c_tch<0 && (ash_y==0)) //если не приложили палец! и не сдвигаем фоном
   	{ //определяем какая галактика сейчас снапнется
	 int tc=(int)Mathf.Round(sh_y/d_sh);
	 if (tc>galaxys.length-1) tc=galaxys.length-1;
     if (tc!=r_num) 
	 	{ r_num=tc;
       	 //ставим номер комнаты который будем юзать
       	 if (r_num>=0) world.w.SetRoom(((galaxy_can)galaxys[r_num]).g_rm);
	 	}
	 //надо ли делать "щелчок"?
	 float p=Mathf.Round(sh_y/d_sh)*d_sh; while (p<0) p+=d_sh; while (p>mxsh_y) p-=d_sh;
     p-=sh_y; 
  	 // Spring toward the snap point: 10*dt of the gap per frame, e.g. gap 1 at dt=0.016 moves
  	 // 0.16.
  	 if (Mathf.Abs(p)>0.001f) sh_y+=(10)*dt*p; //это аналог пружины корректирующие дребги окончательно 
     }
if (is_tched)
   {
   // After the delay the chosen pack becomes a ghost and the fader is placed at full transparency
   // to fade in.
   tched_tm-=dt; if (tched_tm<0)
      { 
      print("room "+tched_rm+" to ghost");
	  cjj=(galaxy_can)galaxys[tched_rm];
	  cjj.make_levelghost(); 
	  out_tm=galaxy_can.tm_r2l0;
	  world.w.m_fader.localPosition=new Vector3(0,0,68);
	  world.w.m_fader.renderer.material.color=new Color(0,0,0,0f);
	  is_tched=false;
	  if (gb_back) gbutton.remove_button(gb_back);
      }
   }
  int jj=info_room.stars2open(r_num);   
}//end of Update()

public virtual void explore_out()
 {  
 float dt=Time.deltaTime; //чтобы хоть как-то зафиксировать
 // f goes from 1 to 0 over tm_r2l0, so the fader alpha rises to opaque; the game starts when it
 // reaches zero.
 float f=out_tm/galaxy_can.tm_r2l0;
 world.w.m_fader.renderer.material.color=new Color(0,0,0,1-f);
 out_tm-=dt;
 if (out_tm<=0) 
     {
     control.w.mcam.localPosition=new Vector3(0,0,-100);
	 menus.button_call(menu_funcs.mf_playroom,0);
     } //стартуем игру
 } //end of explore_out() 
 
 public virtual void Main() {}
}
