/*
 * Holds the game's audio sources, set in the inspector, and plays them by enum value. Awake stores
 * the instance in w, loads the sound and music switches from PlayerPrefs and marks the looping
 * sources. sss_by_snd, sss_by_lsn and sss_by_sndbg map snd, l_snd and snd_bg values to sources;
 * play, stop, the loop counters, stop_all and pause_snds all go through them. When snd_on is
 * false, every effect method returns before touching any source, while music is governed
 * separately by mus_on in play_bg.
 */
using UnityEngine;

[System.Serializable]
public class sounds : MonoBehaviour {
[System.NonSerialized]
static public sounds w;

[System.NonSerialized]
static public bool snd_on = true;
[System.NonSerialized]
static public bool mus_on = true;

/// <summary>
/// play_bg acts only when the requested track differs from this one.
/// </summary>
[System.NonSerialized]
static public snd_bg snd_bg_cur = snd_bg.smusic_off;

/// <summary>
/// Second source set by the last sss_by_snd call and cleared at the start of each call, so play and
/// stop must read it right after that call.
/// </summary>
[System.NonSerialized]
static public AudioSource sss1 = null;
/// <summary>
/// Passed to AudioSource.Play(ulong), which takes a delay in samples; 6174 is about 0.14 s at 44100
/// Hz.
/// </summary>
[System.NonSerialized]
static public float sss1_dl = 0.0f;

  public AudioSource snewspaper; 
  public AudioSource szomboyashik; 
  
  public GameObject __________________gum__;

  public AudioSource sbubble_blow; 
  public AudioSource sbubble_inflate; 
  public AudioSource ssurprise; 
  public AudioSource  schaaw;
  public AudioSource  schew;
  public AudioSource  shrap;
  public AudioSource  sdrop;
  public AudioSource  sfinal;
  public AudioSource  sflight_airline;
  public AudioSource  sflight_simple;
  public AudioSource  spull;
  public AudioSource  spull1;
  public AudioSource  spull2;
  public AudioSource  sstart;
  public AudioSource  stakle_cut;
  public AudioSource  sflyout;
  public AudioSource  sdead_by_spin;
  public AudioSource  sdead_by_clock;
  public AudioSource  sdead_by_elcity;

  public GameObject __________________gui__;
  
  public AudioSource swin; 
  public AudioSource sroom_ch; 
  public AudioSource sroom_sel; 
  public AudioSource sbutton; 
  public AudioSource scount; 
  public AudioSource scount1; 
  public AudioSource scount2; 
  public AudioSource shiscore; 

  public AudioSource smusic_0; 
  public AudioSource smusic_menu;

  public GameObject __________________objects__;

  public AudioSource sbatut_jump;
  public AudioSource scan_hang;
  public AudioSource scan_hang1;
  public AudioSource scan_rotation;
  public AudioSource scancap_fall; 
  public AudioSource scoin_get0;  
  public AudioSource scoin_get1;  
  public AudioSource scoin_get2;  
  public AudioSource scoin_proyob;  
  public AudioSource selcity_clock;  
  public AudioSource selcity_fade;  
  public AudioSource selcity_get;  
  public AudioSource selcity_work;  
  public AudioSource sgoodtrash_get;  
  public AudioSource  sspike_rotation;
  public AudioSource  steleport_ation;
  public AudioSource  steleport_ation1;
  public AudioSource  stimer;

  public GameObject __________________start_clip__;
  
  public AudioSource sc_jelly_fill; 
  public AudioSource sc_jelly_out; 
  public AudioSource sc_refreg_close; 
  public AudioSource sc_idea; 
  public AudioSource sc_blink; 
  public AudioSource sc_mouse_sorrw; 
  public AudioSource sc_lick; 
  public AudioSource sc_refreg_open; 
  public AudioSource sc_thought; 
  public AudioSource sc_look_up; 
  public AudioSource sc_jump_down; 
  public AudioSource sc_surprised; 
  public AudioSource sc_step; 

  /// <summary>
  /// One reference count per looping sound, indexed by (int)l_snd; Awake makes five slots.
  /// </summary>
  public int[] lp_snds;
  
  [System.NonSerialized]
  static public bool is_paused = false;

  public void Awake() {
	w = this;
	// A missing key defaults to 1, so sound and music start on.
	snd_on = PlayerPrefs.GetInt("snd_on", 1) == 1; mus_on = PlayerPrefs.GetInt("mus_on", 1) == 1;
    // With all_vol at 1, selcity_work plays at 0.7.
    float all_vol = 1.0f; // уменьшение звука
    
	selcity_work.volume = all_vol * 0.7f;
	
	// These five are the sources sss_by_lsn returns, set to loop so the counters in inc_loop and
	// dec_loop control how long they last.
	scan_rotation.loop = true;
    selcity_clock.loop = true;
    selcity_work.loop = true;
	sspike_rotation.loop = true;
	stimer.loop = true;
	
	var lsnc = 5;
	lp_snds = new int[lsnc];
	for (var en = 0; en < lsnc; en++) lp_snds[en] = 0;

	smusic_0.loop = true;
	smusic_menu.loop = true;
  }
  /// <summary>
  /// Returns null for a value with no case. scan_hang0 plays scan_hang alone, while scan_hang also
  /// queues scan_hang1 to start 6174 samples later through sss1.
  /// </summary>
  static public AudioSource sss_by_snd(snd ss) {
    var ret = null as AudioSource;
    sss1 = null;
    sss1_dl = 0;
    switch (ss) {
    case snd.sbubble_blow: ret = w.sbubble_blow; break;
    case snd.sbubble_inflate: ret = w.sbubble_inflate; break;
    case snd.ssurprise: ret = w.ssurprise; break;
    case snd.schaaw: ret = w.schaaw; break;
    case snd.schew: ret = w.schew; break;
    case snd.shrap: ret = w.shrap; break;
    case snd.sdrop: ret = w.sdrop; break;
    case snd.sfinal: ret = w.sfinal; break;
    case snd.sflight_airline: ret = w.sflight_airline; break;
    case snd.sflight_simple: ret = w.sflight_simple; break;
    case snd.spull: ret = w.spull; break;
    case snd.spull1: ret = w.spull1; break;
    case snd.spull2: ret = w.spull2; break;
    case snd.sstart: ret = w.sstart; break;
    case snd.stakle_cut: ret = w.stakle_cut; break;
    case snd.sflyout: ret = w.sflyout; break;
    case snd.sdead_by_spin: ret = w.sdead_by_spin; break;
    case snd.sdead_by_clock: ret = w.sdead_by_clock; break;
    case snd.sdead_by_elcity: ret = w.sdead_by_elcity; break;
    
    case snd.snewspaper: ret = w.snewspaper; break;
    case snd.szomboyashik: ret = w.szomboyashik; break;

    case snd.swin: ret = w.swin; break;
    case snd.sroom_ch: ret = w.sroom_ch; break;
    case snd.sroom_sel: ret = w.sroom_sel; break;
    case snd.sbutton: ret = w.sbutton; break;
    case snd.scount:  ret = w.scount; break;
    case snd.scount1: ret = w.scount1; break;
    case snd.scount2: ret = w.scount2; break;
    case snd.shiscore: ret = w.shiscore; break;

    case snd.sbatut_jump: ret = w.sbatut_jump; break; 
    case snd.scan_hang0: ret = w.scan_hang; break;    
    case snd.scan_hang: ret = w.scan_hang; sss1 = w.scan_hang1; sss1_dl = 6174; break;    
    case snd.scan_rotation: ret = w.scan_rotation; break;    
    case snd.scancap_fall: ret = w.scancap_fall; break;    
    case snd.scoin_get0: ret = w.scoin_get0; break;
    case snd.scoin_get1: ret = w.scoin_get1; break;
    case snd.scoin_get2: ret = w.scoin_get2; break;
    case snd.scoin_proyob: ret = w.scoin_proyob; break;
    case snd.selcity_clock: ret = w.selcity_clock; break;
    case snd.selcity_fade: ret = w.selcity_fade; break;
    case snd.selcity_get: ret = w.selcity_get; break;
    case snd.selcity_work: ret = w.selcity_work; break;
    case snd.sgoodtrash_get: ret = w.sgoodtrash_get; break;
    case snd.sspike_rotation: ret = w.sspike_rotation; break;
    case snd.steleport_ation: ret = w.steleport_ation; break;
    case snd.steleport_ation1: ret = w.steleport_ation1; break;
    case snd.stimer: ret = w.stimer; break;
    
    case snd.sc_jelly_fill: ret = w.sc_jelly_fill; break;
    case snd.sc_jelly_out: ret = w.sc_jelly_out; break;
    case snd.sc_refreg_close: ret = w.sc_refreg_close; break;
    case snd.sc_idea: ret = w.sc_idea; break;
    case snd.sc_blink: ret = w.sc_blink; break;
    case snd.sc_mouse_sorrw: ret = w.sc_mouse_sorrw; break;
    case snd.sc_lick: ret = w.sc_lick; break;
    case snd.sc_refreg_open: ret = w.sc_refreg_open; break;
    case snd.sc_thought: ret = w.sc_thought; break;
    case snd.sc_look_up: ret = w.sc_look_up; break;
    case snd.sc_jump_down: ret = w.sc_jump_down; break;
    case snd.sc_surprised: ret = w.sc_surprised; break;
    case snd.sc_step: ret = w.sc_step; break;
    }
    return ret;
  }
  static public AudioSource sss_by_lsn(l_snd lsn) {
    var ret = null as AudioSource;
    switch (lsn) {
    case l_snd.ls_can_rotation: ret = w.scan_rotation; break;
    case l_snd.ls_elcity_clock: ret = w.selcity_clock; break;
    case l_snd.ls_elcity_work: ret = w.selcity_work; break;
    case l_snd.ls_spike_rotation: ret = w.sspike_rotation; break;
    case l_snd.ls_timer: ret = w.stimer; break;
    }
    return ret;
  }

  /// <summary>
  /// sss1 is set by the sss_by_snd call just before, so the chained second source starts with its
  /// delay.
  /// </summary>
  static public void play(snd ss) {
	if (!snd_on) return;
    var td = sss_by_snd(ss); 
	td.Play();
    if (sss1) sss1.Play((ulong)sss1_dl);
  }

  static public void stop(snd ss) {
	if (!snd_on) return;
    sss_by_snd(ss).Stop();
    if (sss1) sss1.Stop();
  }
  
  /// <summary>
  /// Only the first reference starts the sound, and not while paused. The count still rises, so
  /// pause_snds(false) later starts it.
  /// </summary>
  static public void inc_loop(l_snd lsn) {
	if (!snd_on) return;
    if (w.lp_snds[(int)(lsn)] == 0)
      if (!is_paused) sss_by_lsn(lsn).Play();
	w.lp_snds[(int)(lsn)]++;
  }

  /// <summary>
  /// The source stops when the last reference is released.
  /// </summary>
  static public void dec_loop(l_snd lsn) {
	if (!snd_on) return;
  	w.lp_snds[(int)(lsn)]--;
	if (w.lp_snds[(int)(lsn)] == 0) sss_by_lsn(lsn).Stop();
  }

/// <summary>
/// Casts 0..59 to snd to sweep the one-shot sources, then zeroes all five loop counts and stops
/// them. With snd_on false, the counts are left as they are.
/// </summary>
static public void stop_all() {
	if (!snd_on) return;
	is_paused = false;
	for (var en = 0; en < 60; en++) {
	  sss_by_snd((snd)(en)).Stop();
	  if (sss1) sss1.Stop();
	}
	var lsnc = 5;
	for (var en = 0; en < lsnc; en++) {
  	  w.lp_snds[en] = 0;
	  sss_by_lsn((l_snd)(en)).Stop();
	}
}

  /// <summary>
  /// Pausing pauses every one-shot and loop. Resuming stops the one-shots instead of continuing
  /// them, and restarts from the beginning each loop whose count is nonzero.
  /// </summary>
  static public void pause_snds(bool _pse) {
	if (!snd_on) return;
    is_paused = _pse;
    var lsnc = 5;
    if (is_paused) {
	  for (var en = 0; en < 60; en++) {
		sss_by_snd((snd)(en)).Pause();
		if (sss1) sss1.Pause();
	  }
      for (var en = 0; en < lsnc; en++) {
        print ("pause " +en +": " +w.lp_snds[en]);
        sss_by_lsn((l_snd)(en)).Pause();
      }
    }
    else {
	  for (var en = 0; en < 60; en++) {
		sss_by_snd((snd)(en)).Stop();
		if (sss1) sss1.Stop();
	  }
      for (var en = 0; en < lsnc; en++) 
        if (w.lp_snds[en] != 0) 
          sss_by_lsn((l_snd)(en)).Play();
    }
  }

  static public AudioSource sss_by_sndbg(snd_bg ss) {
    var ret = null as AudioSource;
    switch (ss) {
    case snd_bg.smusic_0: ret = w.smusic_0; break;
    // smusic_0a uses the same source as smusic_0, so switching between the two stops and restarts
    // that track.
    case snd_bg.smusic_0a: ret = w.smusic_0; break;
    case snd_bg.smusic_menu: ret = w.smusic_menu; break;
    }
    return ret;
  }
  
  /// <summary>
  /// With music off, only a switch to smusic_off gets through; it stops the current track, and
  /// smusic_off maps to no source.
  /// </summary>
  static public void play_bg(snd_bg nbg, float _vl) {
    if (!mus_on && nbg != snd_bg.smusic_off) return;
    var ast = null as AudioSource;
    if (nbg != snd_bg_cur) {
      ast = sss_by_sndbg(snd_bg_cur);
	  if (ast) ast.Stop();

      ast = sss_by_sndbg(nbg);
      if (ast) {
        ast.volume = _vl;
	    ast.Play();
      }
      snd_bg_cur = nbg;
    }
  }
  
  /// <summary>
  /// Changes only the current track's volume; nothing happens while music is off.
  /// </summary>
  static public void bg_volume(float _vl) {
    if (snd_bg_cur != snd_bg.smusic_off) {  
      var ast = sss_by_sndbg(snd_bg_cur);
      ast.volume = _vl;
    }
  }
  
}
