/*
 * Keeps per-level progress (completion, opened state, stars, best time, score) for every room and
 * saves each room to its own binary file. init_rooms must run first: it builds the static rooms
 * array with fresh default levels and then overlays any saved file. Rooms are kept one slot up, so
 * room r lives at rooms[r+1]; the room value -1 is first mapped to a real room and level through
 * world.freemium_rl. save_info records the level just finished, opens the next one and saves the
 * touched rooms, while the query methods total stars, scores and completions.
 */
using UnityEngine;
using System.IO;

[System.Serializable]
public class info_room {
	public static int stars_cnt;
	public static info_room[] rooms;
	public info_level []levels;
	public static int info_ver=4;
	public static void init_rooms() {
		// Slot 0 is created, loaded and cleared like the others, but the totals below skip it
		// because their room loops start at slot 1.
		rooms=new info_room[world.max_room+1];
		for(int rm=0;rm<world.max_room+1;rm++) {
			rooms[rm]=new info_room();
			rooms[rm].init_levels();
			load_room(rm);
		}
	}
	public static void clear_rooms() {
		for(int rm=0;rm<world.max_room+1;rm++) {
			info_level []lvs=rooms[rm].levels;
			// Only the in-memory levels are reset; save_room then overwrites each file with those
			// defaults.
			for(int i=0;i<world.max_level;i++) lvs[i].init_level();
			save_room(rm);
		}
	}
	public static string file4room(int rn) {
		return files.GetDocumentsPath()+"rinfo_"+rn+".dat";
	}
	public static void save_room(int rn) {
		// Web player builds keep progress in memory only; load_room skips files the same way.
		if(Application.platform==RuntimePlatform.WindowsWebPlayer || Application.platform==RuntimePlatform.OSXWebPlayer) return;
		FileStream fs=new FileStream(file4room(rn),FileMode.Create);
		Debug.Log("save room: "+file4room(rn));
		if(fs!=null) {
			BinaryWriter ww=new BinaryWriter(fs);
			// File layout is the version number followed by every level in array order, so Read
			// must see the same level count.
			ww.Write(info_ver); rooms[rn].Write(ww);
			ww.Close(); fs.Close();
		}
	}
	
	public static void load_room(int rn) {
		if(Application.platform==RuntimePlatform.WindowsWebPlayer || Application.platform==RuntimePlatform.OSXWebPlayer) return;
		string fnm=file4room(rn);
		if(System.IO.File.Exists(fnm)) {
			FileStream fs=new FileStream(fnm,FileMode.Open);
			BinaryReader rr=new BinaryReader(fs);
			int curver=rr.ReadInt32();
			// A file with any other version is left unread and the room keeps its default levels.
			if(curver==info_ver) rooms[rn].Read(rr);
			rr.Close(); fs.Close();
		}
	}
	
	public static void save_info() {
		// orm stays -2 unless a level in another room is opened, and that is the signal for the
		// second save at the end.
		int crm=world.w.room; int orm=-2;
		int clv=world.w.level;
		if(crm==-1) {
			Vector2 ptrl=world.freemium_rl(world.w.level);
			crm=(int)ptrl.x; clv=(int)ptrl.y;
		}
		info_level lvi=rooms[crm+1].levels[clv];
		Debug.Log("completed rn ln: "+crm+";  "+clv);
		lvi.is_completed=true; lvi.is_opened=true;
		if(world.w.room!=-1) {
			// For room 1, level 5, rooms[2].levels[5] is marked completed and rooms[2].levels[6]
			// is opened; level index 19 opens nothing after it.
			if(clv!=19) rooms[crm+1].levels[clv+1].is_opened=true;
		} else if(world.w.level<world.max_freelevel-1) {
			// In the freemium sequence the next level may map to a different room, so it is looked
			// up on its own.
			Vector2 ptrl=world.freemium_rl(world.w.level+1);
			orm=(int)ptrl.x;
			rooms[orm+1].levels[(int)ptrl.y].is_opened=true;
			Debug.Log("opened: "+orm+"; "+ptrl.y);
		}		
		// Keep the best of each: most stars, lowest time, highest score. A stored time of 0 (as
		// init_level leaves it) means no time yet.
		if(lvi.star_cnt<world.w.coinsn) lvi.star_cnt=world.w.coinsn;
		if(lvi.l_time==0 || lvi.l_time>world.w.g_time) lvi.l_time=world.w.g_time;
		if(lvi.l_score<world.w.pts_04) lvi.l_score=world.w.pts_04;
		
		Debug.Log("save rooms: "+crm+",  "+orm);		
		save_room(crm+1);
		// The second room is written only when it differs from the first, so one file is never
		// saved twice.
		if(orm>-2 && orm!=crm) save_room(orm+1);
	}
	public static string print_info() {
		int crm=world.w.room;	int clv=world.w.level;
		info_level lvi=lv_info(crm,clv);
		return "level "+clv+": "+lvi.star_cnt+" t="+lvi.l_time;
	}
	/// <summary>
	/// Takes the same room numbering as world.w.room, with -1 mapped through freemium_rl, and
	/// applies the one-slot offset.
	/// </summary>
	public static info_level lv_info(int rm,int lv) {
		if(rm==-1) {
			Vector2 ptrl=world.freemium_rl(lv);
			rm=(int)ptrl.x; lv=(int)ptrl.y;
		}
		return rooms[rm+1].levels[lv];
	}
	public static int stars_all() {
		int s_cnt=0;
		for(int r=0;r<world.max_room;r++) {
			for(int l=0;l<world.max_level;l++) s_cnt+=rooms[r+1].levels[l].star_cnt;
		}
		return s_cnt;
	}
	/// <summary>
	/// _rn is a room number, not a slot, and the +1 offset is added here.
	/// </summary>
	public static int stars_inroom(int _rn) {
		int s_cnt=0;
		for(int l=0;l<world.max_level;l++) s_cnt+=rooms[_rn+1].levels[l].star_cnt;
		return s_cnt;
	}
	/// <summary>
	/// Only completed levels add their stored score.
	/// </summary>
	public static int score_inroom(int _rn) {
		int s_cnt=0;
		for(int l=0;l<world.max_level;l++) {
			if(rooms[_rn+1].levels[l].is_completed) s_cnt+=rooms[_rn+1].levels[l].l_score;
		}
		return s_cnt;
	}
	public static int levels_comleted() {
		int l_cnt=0;
		for(int r=0;r<world.max_room;r++) {
			for(int l=0;l<world.max_level;l++) if(rooms[r+1].levels[l].is_completed) l_cnt++;
		}
		return l_cnt;
	}
	public static int lvlcomplete_inroom(int _rn) {
		int l_cnt=0;
		for(int l=0;l<world.max_level;l++) if(rooms[_rn+1].levels[l].is_completed) l_cnt++; 
		return l_cnt;
	}
	public static bool last_room_completed() {
		// The last room, max_room-1, lives at slot max_room.
		return rooms[world.max_room].levels[world.max_level-1].is_completed;
	}
	public static int stars2open(int rn) {
		int s_cnt=0; int _rn=rn;
		// Rooms 0, 1 and 2 need 0, 10 and 20 stars; every other room returns 0.
		if(_rn==0) s_cnt=0; else if(_rn==1) s_cnt=10; else if(_rn==2) s_cnt=20;
		return s_cnt;
	}
	/// <summary>
	/// Must run before Read, which fills only as many levels as this allocates.
	/// </summary>
	public virtual void init_levels() {
		levels=new info_level[world.max_level];
		for(int lv=0;lv<world.max_level;lv++) {
			levels[lv]=new info_level();
			levels[lv].init_level();
		}
	}
	public virtual void Write(BinaryWriter writer) {
		for(int lv=0;lv<levels.Length;lv++) levels[lv].Write(writer);
	}
	public virtual void Read(BinaryReader reader) {
		for(int lv=0;lv<levels.Length;lv++) levels[lv].Read(reader);
	}
}
