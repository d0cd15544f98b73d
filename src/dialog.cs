using UnityEngine;
using System;

/// <summary>
/// Диалоги в игре: построение (the rest of the class is in dialogs.cs)
/// </summary>
public partial class dialog {
	/// <summary>
	/// Freezes the buttons already on screen (close unfreezes them), then puts up the panel, the
	/// caption and text of the dialog type and one button per non-empty title. The first two buttons
	/// answer yes and no as the receiver reads them (the review: 1 and 0; the reset: 0 and 1), the
	/// third 2, through menus.button_call(mf_dlgbtn) into make_choice.
	/// </summary>
	public void init(){
		menus.freeze_buttons();
		String key=(dtype==dlg.d_reset)?"dlg_reset":"dlg_review";
		al_place=atlas.create(transform, new Vector3(0,0,1), (Texture2D)Resources.Load("tex/gui/dialog_place", typeof(Texture2D)), 1);
		al_place.make_fullatlas();
		lb_text0=make_dlabel(world.string4key(key+"_capt"), 3.2f);
		lb_text1=make_dlabel(world.string4key(key+"_text"), 1.6f);
		int yes=(dtype==dlg.d_rateit)?1:0;	// ответ "да" как его читают: отзыв (delegate_review) - 1, сброс - 0
		gb_a=make_dbutton(lb_a_tx, yes, -1.0f);
		gb_b=make_dbutton(lb_b_tx, 1-yes, -3.6f);
		gb_c=make_dbutton(lb_c_tx, 2, -6.2f);
	}
	
	mlabel make_dlabel(String tx, float y){
		mlabel lb=mlabel.create_label(new Vector2(0,0), tx, 0.3f);
		lb.lb_mesh.characterSize=0.26f;
		lb.transform.parent=transform;
		lb.transform.localPosition=new Vector3(0,y,-0.1f);
		return lb;
	}
	
	gbutton make_dbutton(String tx, int tg, float y){
		if(String.IsNullOrEmpty(tx)) return null;
		gbutton gb=gbutton.make_button(bcn_type.mm_text, menu_funcs.mf_dlgbtn, new Vector2(0,0), transform);
		gb.b_tag=tg;
		gb.transform.localPosition=new Vector3(0,y,-1);
		gb.atl.SetCadr(1);
		gb.make_label(tx, 0.26f, 0.15f);
		return gb;
	}
}
