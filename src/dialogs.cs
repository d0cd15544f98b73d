using UnityEngine;
using System;
using SocialTypes;

/// <summary>
/// Диалоги в игре
/// </summary>
 public partial class dialog : MonoBehaviour {
	/// <summary>
	/// Only one dialog exists at a time, and w holds it.
	/// </summary>
	[System.NonSerialized]public static dialog w=null;

	public dlg dtype;
	public atlas al_place;
	public mlabel lb_text0,lb_text1;
	public gbutton gb_a; public String lb_a_tx;
	public gbutton gb_b; public String lb_b_tx;
	public gbutton gb_c; public String lb_c_tx;
	
	/// <summary>
	/// Создает объект диалог
	/// </summary>
	/// <returns>The create.</returns>
	/// <param name="_dtp">_dtp.</param>
	/// <param name="btn0">текст кнопки 0 или пусто</param>
	/// <param name="btn1">текст кнопки 1 или пусто</param>
	/// <param name="btn2">текст кнопки 2 или пусто</param>
	public static dialog create(dlg _dtp, String btn0, String btn1, String btn2){
		//create object
		if(w)close();
		var go=new GameObject(); go.name="dialog";
		go.transform.parent=control.w.gui_place;
		// The dialog must already be closed by this point, so a new one replaces it.
		go.transform.localPosition=new Vector3(10,15+6.5f/world.g_xscl(),-26);
		go.layer=12;
		w=go.AddComponent(typeof(dialog)) as dialog;
		w.dtype=_dtp;
		w.lb_a_tx=btn0;
		w.lb_b_tx=btn1;
		w.lb_c_tx=btn2;
		w.init();
		return w;

	}
	/// <summary>
	/// Закрыть диалог
	/// </summary>
	public static void close(){if(w){
			// Buttons are removed before the object is destroyed, and menu buttons are unfrozen
			// only after that.
			if(w.gb_a)gbutton.remove_button(w.gb_a);
			if(w.gb_b)gbutton.remove_button(w.gb_b);
			if(w.gb_c)gbutton.remove_button(w.gb_c);
			
			UnityEngine.Object.Destroy(w.gameObject);
			w=null;
			
			menus.unfreeze_buttons();
		}}	
	
	public static dlg current(){
		dlg mdt=dlg.d_none;
		if(w)mdt=w.dtype;
		return mdt;
	}

	/// <summary>
	/// Сообщение через alert.
	/// </summary>
	/// <param name="capt_lnk">Capt_LNK.</param>
	/// <param name="text_lnk">Text_lnk.</param>
	/// <param name="btn_lnk">Btn_lnk.</param>
	public static void showAlert(String capt_lnk, String text_lnk, String btn_lnk){
		var cpn=String.Empty;
		var txt=String.Empty;
		var btn=String.Empty;
		
		// An empty key gives an empty string without a lookup.
		if(!String.IsNullOrEmpty(capt_lnk))cpn=world.string4key (capt_lnk);
		if(!String.IsNullOrEmpty(text_lnk))txt=world.string4key (text_lnk);
		if(!String.IsNullOrEmpty(btn_lnk))btn=world.string4key (btn_lnk);
		
		// On Android the caption is folded into the message and the title is left empty.
		if(texpack.is_android)PluginMessageReciever.showAlert(String.Empty, cpn+" "+txt, btn, (DialogReceiver)null);
		else PluginMessageReciever.showAlert(cpn, txt, btn, (DialogReceiver)null);
		
	}
	
	/// <summary>
	/// Делегат ответа на сообщение.
	/// </summary>
	/// <param name="_ch">Ch.</param>
	public void make_choice(int _ch){print ("dialog "+dtype+" choise: "+_ch);
		// The dialog closes first. dtype is still readable because Destroy takes effect at the end
		// of the frame.
		close();
		switch(dtype){
		// Rooms are cleared only for answer 0. Every answer returns to room select with the scroll
		// at the top.
		case dlg.d_reset: if(_ch==0){
					print("game reset");
				info_room.clear_rooms();
			}
				menus.make_roomselect();
				room_select.sh_y=0;
		break;
		// The answer is passed on unchanged.
		case dlg.d_rateit:	afterlevel.w.delegate_review(_ch);
		break;
		}		
	}
	
	public void Update(){
		
	}
}
