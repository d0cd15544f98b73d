using UnityEngine;
using System;

[Serializable]
public class gbutton : MonoBehaviour{
// // // конфиг		// // // // // // 

///
// константы   // // // //  ///////
/// связанные кнопки
[NonSerialized]
static public UnityScript.Lang.Array buttons = new UnityScript.Lang.Array();
[NonSerialized]
static public gbutton selected = null; // выбранная кнопка
[NonSerialized]
static public int c_tch = -1; // выбранное касание
[NonSerialized]
static public int tch_mmnt; // момент вталкивания/вытаскивания тача
[NonSerialized]
static public Vector2 tch_mp; // стартовая позиция нажатого тача
[NonSerialized]
static public bool is_tch_swipable; // является ли выбранная кнопка свайпаемой (если да то длительность тача не так существенна)

//
static public void remove_button(gbutton gb){
// Linear search for the button; if it is not in the list nothing is removed and its object is not
// destroyed.
int ix = -1;
for (int r=0; r<buttons.length && ix<0; r++){
	gbutton _gb = (gbutton)buttons[r];
	if (_gb==gb){
		ix = r;
		}
	}
if (ix>=0){
	buttons.RemoveAt(ix);
	Destroy(gb.gameObject);
	}
}

// / глобальная обработка тачей для кнопок	= поиск/отследка касаний
// возвращает true если в данный момент была нажата какая-либо кнопка
static public bool touch_behaviour(){
bool ret = false;
Vector2 mp = Vector2.zero;
bool w_tch = false;
int t_ix = 0; // индекс текущего тача

if (c_tch<0){ // поиск
	// поиск новых касаний
	int tt_count = control.tcount();
	// Stops at the first touch in tbegin state; t_ix keeps that touch index for the position
	// lookup below.
	for (int r=0; r<tt_count && !w_tch; r++){
		t_ix = control.ttouch(r);
		if (control.tcond(t_ix)==(int)ttype.tbegin){ // ищем только касания
			w_tch = true;
			}
		}
	//
	if (w_tch){
		// Screen position is shifted by the camera's local position so it can be compared with
		// button world positions.
		mp = control.tpos(t_ix, (int)POS_SPACE.SCREEN)+(Vector2)control.w.mcam.localPosition;
		if (mp_button_test(mp)){ // выполняем поиск кнопок
			ret = true;
			c_tch = t_ix;
			tch_mmnt = 0;
			tch_mp = mp;
			// selected is non-null here because mp_button_test returned true only after selecting
			// a button.
			is_tch_swipable = selected.is_swipable;
			}
		}
	}
else{ // отслеживание выбранного касания
	ret = true;
	ttype ct = (ttype)control.tcond(c_tch);
	if (ct==ttype.tmove){
		mp = control.tpos(c_tch, (int)POS_SPACE.SCREEN)+(Vector2)control.w.mcam.localPosition;
		if (is_tch_swipable) { // для свайпаемых кнопок
			// Swipable buttons (level tiles) drop the press once the finger drifts more than 0.7
			// units from its start, so a swipe through the list never fires the tile; tch_mmnt is
			// not checked here.
			if ((mp-tch_mp).magnitude>0.7f){
				if (selected) {selected.make_selected(false);}
				ret = false;
				c_tch = -1;
				}
			}
		else{
			// Non-swipable buttons re-run the hit test while the finger moves, so sliding off
			// deselects and sliding onto another button selects that one instead.
			mp_button_test(mp);
			}
		}
	else if (ct==ttype.tbreak || (ct==ttype.tend && tch_mmnt!=0)){ // срабатывание
		if (selected){
			particl_mstars.create(control.tpos(c_tch, (int)POS_SPACE.SCREEN)+(Vector2)control.w.mcam.localPosition);
			menus.button_call(selected.bcn_func, selected.b_tag);
			sounds.play(snd.sbutton);
			}
		// Selection is cleared whether or not a button fired, and c_tch goes back to -1 so the
		// next call searches for a new touch.
		if (selected) {selected.make_selected(false);}
		c_tch = -1;
		}
	tch_mmnt++;
	}
return ret;
}

// 
static public bool mp_button_test(Vector2 mp){
bool ret = false;
gbutton _gb = null;
float l_cor = 0;
if (level_select.is_show) {l_cor = level_select.sh_x;}
//
for (int r=0; r<buttons.length && !ret; r++){
	gbutton gb = (gbutton)buttons[r];
	// Only visible, active, unfrozen buttons can be hit; the first match in list order wins.
	if (gb && gb.b_visible && gb.b_active && gb.b_freeze_lvl==0){
		// Offset of the touch from the button centre; the hit box below treats bsz as
		// half-extents, so a 1.56 button at scale 1 accepts offsets within ±1.56 on each axis.
		Vector2 dm = mp-(Vector2)gb.transform.position;
		// While level select is shown every button except the pause button is shifted by sh_x, so
		// hits follow the sliding menu.
		if (gb!=menus.pause_gb){dm.x = dm.x+l_cor;} // поправка на положение меню
		Vector2 bsz = gb.bsz;
		Vector2 lsz = gb.transform.localScale;
		// Both axes use lsz.x, so a non-uniformly scaled button gets a hit box that ignores its y
		// scale.
		bsz = new Vector2(bsz.x*lsz.x, bsz.y*lsz.x); // лучше всегда делать кнопки в квадратном сэмпле, иначе придется здесь писать еще lsz.y
		float dw = 1;
		if (dm.x<dw*bsz.x && dm.x>-dw*bsz.x && dm.y<dw*bsz.y && dm.y>-dw*bsz.y){
			_gb = gb;
			ret = true;
			}
		}
	}
//
if (selected!=_gb){
	if (selected) {selected.make_selected(false);}
	if (_gb) {_gb.make_selected(true);}
	}
return ret;
}

//
static public void clear_buttons(){
// Destroys every tracked object, then empties the list and drops selection and the tracked touch
// so no stale reference survives.
for (int r=0; r<buttons.length; r++){
	gbutton gb = (gbutton)buttons[r];
	if (gb) {Destroy(gb.gameObject);}
	}
buttons.Clear();
selected = null;
c_tch = -1;
}

// данные кнопки/скрипта
	// бк
public bcn_type bcn_tp; // тип кнопки
public menu_funcs bcn_func; // функция, вызываемая по нажатию
public Vector2 b_pos; // позиция кнопки
public Vector2 bsz; // размеры кнопки в юнитах
	// инициализация/свойства
public bool b_visible; // отображается или нет
public float b_vis_k; // 0..1
public bool b_active; // активна или нет
public int b_freeze_lvl; // уровень "прожарки" кнопки, обычно at background_menu
public Vector3 b_frz_pos; // для кнопок во фризе, запоминаем позу, чтогбы его не менять!
public int b_clr; // палитра для кнопки = 0..3, если надо. -1 = без палитры
public int b_tag; // индекс уровня, паузы и пр.
	// третьестепенные
public mlabel ml; // подпись кнопке
public mlabel ml2; // реверсная подпись для улучи читаемости
public atlas al_glow; // подсветка кнопки при активации
public rotator al_glow_rt; // аниматор вращения подсветки
public mlabel lb_uplabel; // подпись при активации
public bool is_t_ext; // длинный текст или нет (-1, так можно будет убрать текст с кнопки)
public bool is_swipable; // свайпаемое или нет
public float anm_push_tm; // таймер для анимации кнопки (вталкивание)
public float anm_sin_tm; // таймер для хаотичной анимации кнопки (движение)
[NonSerialized]
static public float anm_showout0 = 0.5f; // параметры анимации выхода кнопки (показ с ее появлением)
public float anm_showout; // таймер
public float e_delay; // задержка анимирования кнопок

// // // // логика   // // // // // // 
///
//
private Vector3 scl0; // запомненный скейл для анимации push-in

// указатель на атлас кнопки
public atlas atl;

// обработка анимации кадров
public int cr_on;
public int cr_off;
public int cr_tap0;
public int cr_tap1; // при натаревской подсветке и анимации кнопок (выключен-миг-нажат)
public bool is_crnbulb;

// для пузыриков, где используется
public atlas[] al_bll;
public Vector2[] vl_bll;
public int bll_cnt;

// static public
[NonSerialized]
static public float anm_push_tm0 = 0.11f; // макс время анимации push-in
// end of static public

// // // // методы   // // // // // // // // // // 

// создать кнопку XX с функцией XX, тегом, Xpos, состояние
static public gbutton make_button(bcn_type btype, menu_funcs bfunc, Vector2 bpos, Transform par, bool bvisible = true, bool bactive = true){
// The atlas is created under ambience and reparented to par below; layer 12 and scale 1 are set
// before init_data positions it.
atlas atl = atlas.create(entity.ambience.transform, new Vector3(0, 0, 0), null, 1);
GameObject gb = atl.gameObject;
gb.name = "button";
gb.layer = 12;
gb.transform.parent = par;
gb.transform.localScale = new Vector3(1, 1, 1);
gbutton gbb = gb.AddComponent(typeof(gbutton)) as gbutton;
// -1 frame indices mean no tap frames; make_button_cond may set them for button types with a lit
// frame.
gbb.atl = atl; gbb.cr_on = -1; gbb.cr_off = -1; gbb.cr_tap0 = -1; gbb.cr_tap1 = -1; gbb.is_crnbulb = false;
gbb.bcn_tp = btype;
gbb.bcn_func = bfunc;
gbb.b_pos = bpos;
gbb.bsz = new Vector2(1.56f, 1.56f);
gbb.b_visible = bvisible;
gbb.b_active = bactive;
gbb.b_clr = 0; gbb.b_tag = 0; gbb.e_delay = 0;
gbb.b_vis_k = (bvisible) ? 1 : 0;
gbb.is_t_ext = false;
gbb.is_swipable = false;
// 
gbb.init_data();
// Registered after init_data so only fully set-up buttons enter the hit-test list.
buttons.Add(gbb);
return gbb;
}

// -> init start data

//
public virtual void init_data(){
make_button_cond(bcn_tp);
Vector2 tpos = logic.ppos(b_pos);
float zd = -30;
transform.localPosition = new Vector3(tpos.x, tpos.y, zd);
// Scale remembered here is the base all press and bubble animation multiplies; changing scale
// later without updating scl0 is overwritten by Update.
scl0 = transform.localScale;
//
bll_cnt = 0;
}

//
public virtual void make_label(string _text){
make_label(_text, 0.26f, 0);
}
public virtual void make_label(string _text, float _ssz, float _ydw){
if (ml){
	ml.SetText(_text);
	if (ml2) {ml2.SetText(_text);}
	}
else{
	ml = mlabel.create_label(new Vector2(0, 0), _text, 0.3f); // font
	ml.lb_mesh.characterSize = _ssz;
	ml.SetColor(new Color(252.0f/255, 1, 1, 1));
	ml.transform.parent = transform;
	ml.transform.localPosition = new Vector3(0, _ydw, -0.1f);
	}
}

public virtual void make_labelshade(Vector3 _tcv){
// Requires ml to exist; the shade copies its text and size and sits 0.08 lower and slightly
// behind.
ml2 = mlabel.create_label(new Vector2(0, 0), ml.stext, 0.3f); // font
ml2.lb_mesh.characterSize = ml.lb_mesh.characterSize;
ml2.SetColor(new Color(_tcv.x/255, _tcv.y/255, _tcv.z/255, 1));
ml2.transform.parent = transform;
ml2.transform.localPosition = ml.transform.localPosition+new Vector3(0, -0.08f, 0.05f);
}

//
public virtual void make_label_bold(){
if (ml) {ml.SetFontBold();}
if (ml2) {ml2.SetFontBold();}
}

// 
public virtual void make_bll(int _bcnt){
bll_cnt = _bcnt;
al_bll = new atlas[bll_cnt];
vl_bll = new Vector2[bll_cnt];
for (int r=0; r<bll_cnt; r++){
	// Bubble scale ranges 0.2..0.7.
	float lscl = 0.2f+UnityEngine.Random.value*0.5f;
	if (r==0){ 
		al_bll[r] = atlas.create(transform, new Vector3(0, 0, 0), Resources.Load("tex/gui/bubble_part", 
				typeof(Texture2D)) as Texture2D, 1);
		al_bll[r].make_fullatlas();
		al_bll[r].SetShader(Shader.Find("Added/Additive"));
		}	
	else{ al_bll[r] = atlas.copy_from(al_bll[0]); }
	// Start positions lie anywhere inside ±bsz, the same box the bubbles later bounce in.
	al_bll[r].transform.localPosition = new Vector3((0.5f-UnityEngine.Random.value)*2*bsz.x, (0.5f-UnityEngine.Random.value)*2*bsz.y, -0.05f);
	al_bll[r].transform.localScale = new Vector3(lscl, lscl, 1);
	vl_bll[r] = new Vector2((0.5f-UnityEngine.Random.value)*2, (0.5f-UnityEngine.Random.value)*2); // разброс стартов
	}
}

// подпись при нажатии (one string version)
public virtual void make_uplabel(string _lstr){
lb_uplabel = mlabel.create_label(new Vector2(0, 0), _lstr, 0.3f);
lb_uplabel.lb_mesh.characterSize = 0.23f;
lb_uplabel.SetColor(new Color(1, 1, 1, 0));
lb_uplabel.transform.parent = transform;
lb_uplabel.transform.localPosition = new Vector3(0, 2.2f, -0.1f);
}

// задать нулевой размер и запомнить новый
public virtual void make_showfromzero(){
b_vis_k = 0;
transform.localScale = new Vector3(0, 0, 1);
}

// задать слой от корневого слоя
public virtual void make_layer(int lr){
gameObject.layer = lr;
}

// задать видимость
public virtual void make_active(bool mk){
b_active = mk;
}

// 
public virtual void make_visible(bool mk){
b_visible = mk;
anm_showout = 0;
}

// задать выбранность, ссылку на выделенную кнопку
public virtual void make_selected(bool mk){
if (mk){selected = this;}
else{if (selected==this){selected = null;}}
}

//
public virtual void make_swapcond(bcn_type nc_v, menu_funcs nc_f){
bcn_tp = nc_v;
bcn_func = nc_f;
}

//
public virtual void make_showout(){
b_active = true;
b_vis_k = 1;
b_visible = true;
anm_showout = anm_showout0;
// Requires al_glow and al_glow_rt, which exist only for the small-buttons atlas group (ut_ixc 0).
al_glow.transform.localScale = new Vector3(0, 0, 0);
al_glow_rt.svel = 0;
atl.transform.localScale = new Vector3(0, 0, 0);
}

//
public virtual void make_hide(){
b_active = false; // чтобы не было нажатий + скрывать после выхода светящейся кнопки
al_glow.transform.localScale = new Vector3(0, 0, 0);
al_glow_rt.svel = 0;
atl.transform.localScale = new Vector3(0, 0, 0);
}

// 
public virtual void SetScale(float _scl){
transform.localScale = new Vector3(_scl, _scl, 1);
}

// логика
public virtual void Update(){
float dt = Time.deltaTime;
// When time is paused deltaTime is 0, so a fraction of world.stat_dt keeps menu animation running.
if (dt==0){ dt = world.stat_dt*0.23f; }
bool is_something_anim = false;
float t_ansc = 1;
float t_ansc2 = 1;

//разбор скрытия/появления кнопки
if (b_vis_k>0 && !b_visible){
	// 6.3 per second, so a full fade in or out takes about 0.16 s.
	float s_dt = dt*6.3f;
	b_vis_k -= s_dt; 
	if(b_vis_k<=0){b_vis_k = 0;}
	t_ansc = b_vis_k;
	is_something_anim = true;
	}
else if (b_vis_k<1 && b_visible){
	float s_dt = dt*6.3f;
	b_vis_k += s_dt; 
	if(b_vis_k>=1){b_vis_k = 1;}
	t_ansc = b_vis_k;
	is_something_anim = true;
	}

//разбор анимации вталкивания
if (selected==this) {
	if (cr_tap0>-1 && atl.cadr_i!=cr_tap1) {atl.SetCadr(cr_tap1);} // при наведении загорается, если есть только одна картинка
	if (cr_tap0==-1 || is_crnbulb) { // разбор анимации и светящегося контура
		if (anm_push_tm<anm_push_tm0){
			anm_push_tm += dt;
			if (anm_push_tm>anm_push_tm0){anm_push_tm = anm_push_tm0;}
			}
		is_something_anim = true; 
		}
	}
else{ 
	if (cr_tap0>-1 && atl.cadr_i!=cr_tap0) {atl.SetCadr(cr_tap0);}
	if (cr_tap0==-1 || is_crnbulb){ // разбор анимации и светящегося контура
		if (anm_push_tm>0){
			anm_push_tm -= dt;
			if (anm_push_tm<0){anm_push_tm = 0;}
			is_something_anim = true; 
			}
		}
	}
//
if (is_something_anim){ // учет анимации вталкивания
	// kh is 0..1 press progress; e.g. at full press a normal button scales to 0.88 and a text
	// button to 1.24.
	float kh = anm_push_tm/anm_push_tm0;
	if (lb_uplabel) {lb_uplabel.SetColor(new Color(1, 1, 1, kh));}
	if (bll_cnt==0) { // основная анимация для вталкиваемых кнопок
		if (!is_t_ext){kh = 1-0.12f*kh;} else {kh = 1+0.24f*kh;} 
		t_ansc *= kh; t_ansc2 *= kh;
		}
	else{ // анимация для бульбяющихся кнопок
		anm_sin_tm += dt*21;
		// Bubbling buttons wobble instead: x by up to ±1.5%, y by up to ∓4.1%.
		t_ansc *= 1+ kh*Mathf.Cos(anm_sin_tm)*0.015f;
		t_ansc2 *= 1- kh*Mathf.Cos(anm_sin_tm)*0.041f; 
		}
	transform.localScale = new Vector3(scl0.x*t_ansc, scl0.y*t_ansc2, 1);
	}

// анимация показа (появления) кнопки
if (anm_showout>0){
	anm_showout -= dt;
	if (anm_showout<0){anm_showout = 0;}
	// кнопка светится
	float gl_tsc = 1-anm_showout/anm_showout0; // в процессе 0..1
	float t_ysc = 0.25f;
	// сначала кнопка (или иное) светится, потом атлас вылезает
	if (gl_tsc<t_ysc){
		gl_tsc = gl_tsc/t_ysc;
		al_glow.transform.localScale = new Vector3(gl_tsc, gl_tsc, 1);
		}
	else{
		al_glow_rt.svel = 9;
		al_glow_rt.osz = new Vector3(1, 1, 1);
		gl_tsc = (gl_tsc-t_ysc)/(1-t_ysc)*1.6f;
		// Example: raw 1.6 at the end maps to 1.0; 1.3 folds to 1.1, giving an overshoot that
		// settles back.
		if (gl_tsc>=1.5f){gl_tsc = 1+(gl_tsc-1.6f);}
		else if (gl_tsc>=1.2f){ gl_tsc = 1.2f+(1.2f-gl_tsc);}
		atl.transform.localScale = new Vector3(gl_tsc, gl_tsc, 1);
		}
	}

// анимация пузырьков
if (bll_cnt!=0){
	for (int r=0; r<bll_cnt; r++){
		// Position moves before the velocity update and clamping, so one step uses last frame's
		// velocity.
		Vector2 lpos = al_bll[r].transform.localPosition; lpos += vl_bll[r]*0.004f;
		vl_bll[r] += new Vector2((0.5f-UnityEngine.Random.value)*2, (0.5f-UnityEngine.Random.value)*2)*3.9f*dt; // хаотично
		if (vl_bll[r].x<-1){vl_bll[r].x = -1;} if (vl_bll[r].x>1){vl_bll[r].x = 1;}
		if (vl_bll[r].y<-1){vl_bll[r].y = -1;} if (vl_bll[r].y>1){vl_bll[r].y = 1;}
		// если po x уперся, отражаем и x, по y - -y
		if(lpos.x<-bsz.x){lpos.x = -bsz.x; vl_bll[r].x = Mathf.Abs(vl_bll[r].x);}
		if(lpos.x>bsz.x){lpos.x = bsz.x; vl_bll[r].x = -Mathf.Abs(vl_bll[r].x);}
		if(lpos.y<-bsz.y){lpos.y = -bsz.y; vl_bll[r].y = Mathf.Abs(vl_bll[r].y);}
		if(lpos.y>bsz.y){lpos.y = bsz.y; vl_bll[r].y = -Mathf.Abs(vl_bll[r].y);}
		al_bll[r].transform.localPosition = new Vector3(lpos.x, lpos.y, -0.05f);
		}
	}
}

//
public virtual void make_button_cond(bcn_type bcnd){
bcn_tp = bcnd; 
// очищение
atl.resize_atlas(1);
//
int ut_ixc = 0;
float ut_cdr = 0.5f;
//
switch (bcnd){
	case bcn_type.replay:
		ut_ixc = 0;
		ut_cdr = 0;
		is_t_ext = true;
		break;
	case bcn_type.play:
		ut_ixc = 0;
		ut_cdr = 1;
		is_t_ext = true;
		break;
	case bcn_type.stats:
		ut_ixc = 0;
		ut_cdr = 2;
		is_t_ext = true;
		break;
	case bcn_type.ups:
		ut_ixc = 0;
		ut_cdr = 3;
		is_t_ext = true;
		break;
	case bcn_type.next: // always
		ut_ixc = 0;
		ut_cdr = 4;
		is_t_ext = true;
		break;
	case bcn_type.prev: // always
		ut_ixc = 0;
		ut_cdr = 5;
		is_t_ext = true;
		break;
	case bcn_type.mm_fbconn: // always
		ut_ixc = 1;
		break;
	case bcn_type.pause_min:
		ut_ixc = 2;
		is_t_ext = true;
		break;
	case bcn_type.mm_text: // Текст меню
		ut_ixc = 4;
		break;
	case bcn_type.level0: case bcn_type.level1: case bcn_type.level2: case bcn_type.level3:// из всех логов, результаты уровня
		ut_ixc = 5;
		is_swipable = true;
		break;
	case bcn_type.llock: // для скрытых, закрытых и активных уровней
		ut_ixc = 6;
		break;
	case bcn_type.mm_linktype: // для ссылкотычин в главном меню
		ut_ixc = -1;
		is_t_ext = true;
		break;
	case bcn_type.b_revw: // для повтора уровня с логов
		ut_ixc = 7;
		break;
	case bcn_type.mm_now: // для ссылкотычин в главном меню
		ut_ixc = 10;
		break;
	case bcn_type.mm_unlock: // для ссылкотычин в главном меню
		ut_ixc = 11;
		break;
	case bcn_type.mm_msc: // для ссылкотычин в главном меню
		ut_ixc = 12;
		break;
	default: break;
	}

// задание атласа
switch(ut_ixc){
	case -1: atl.make_unitset(0, texpack.tu_byname("pause"), new Vector2(1, 1), new Vector2(0.5f, 0.5f)); atl.SetColorizedShader(); atl.SetAlpha(0); 
		bsz = new Vector2(5, 0.8f);
		break;
	// For this group ut_cdr first picks the frame, then is reset to 0.5 to size the glow (0.65
	// scale).
	case 0: atl.make_unitset(0, texpack.tu_byname("small buttons"), new Vector2(3, 2), new Vector2(0.5f, 0.5f)); atl.SetCadr((int)ut_cdr); ut_cdr = 0.5f; break;
	case 1: atl.make_unitset(0, texpack.tu_byname("share_btn"), new Vector2(1, 2), new Vector2(0.5f, 0.5f)); bsz = new Vector2(2.7f, 1); cr_tap0 = 0; cr_tap1 = 1; break;
	case 2: atl.make_unitset(0, texpack.tu_byname("pause"), new Vector2(1, 1), new Vector2(0.5f, 0.5f)); break;
	case 4: atl.make_unitset(0, texpack.tu_byname("buttons"), new Vector2(1, 2), new Vector2(0.5f, 0.5f)); bsz = new Vector2(12.4f, 2)*0.43f; break;
	case 5: atl.make_unitset(0, texpack.tu_byname("background_lvl"), new Vector2(1, 1), new Vector2(0.5f, 0.5f)); break;
	case 6: atl.make_unitset(0, texpack.tu_byname("background_lock"), new Vector2(1, 1), new Vector2(0.5f, 0.5f)); break;
	case 7: atl.make_unitset(0, texpack.tu_byname("review_btn"), new Vector2(1, 3), new Vector2(0.5f, 0.5f)); bsz = new Vector2(12.4f, 2)*0.43f; break;
	case 10: atl.make_unitset(0, texpack.tu_byname("smenu_btn_now"), new Vector2(1, 2), new Vector2(0.5f, 0.5f)); 
		cr_tap0 = 0; cr_tap1 = 1; is_crnbulb = true; // для неонки на черном фоне
		bsz = new Vector2(13.2f, 2.4f)*0.45f;
		break;
	case 11: atl.make_unitset(0, texpack.tu_byname("smenu_btn_unlock"), new Vector2(1, 2), new Vector2(0.5f, 0.5f)); 
		cr_tap0 = 0; cr_tap1 = 1; is_crnbulb = true;
		bsz = new Vector2(13.2f, 2.4f)*0.45f;
		break;
	case 12: atl.make_unitset(0, texpack.tu_byname("smenu_btn_msc"), new Vector2(1, 2), new Vector2(0.5f, 0.5f)); 
		cr_tap0 = 0; cr_tap1 = 1; is_crnbulb = true;
		bsz = new Vector2(11.6f, 2)*0.37f;
		break;
	default: break;
	}

// вспом большая подсветка кнопки  // для больших кнопок (типа replay/play) it's only!
if (ut_ixc==0){
	al_glow = atlas.create(atl.transform, new Vector3(0, 0, 0.1f), Resources.Load("tex/gui/btn_particle", typeof(Texture2D)) as Texture2D, 1);
	al_glow.SetShader(Shader.Find("Added/Additive"));
	al_glow.make_fullatlas();
	al_glow.SetScale(ut_cdr*1.3f);
	al_glow_rt = al_glow.gameObject.AddComponent(typeof(rotator)) as rotator;
	al_glow_rt.rvel = 19;
	al_glow_rt.svel = 9;
	al_glow_rt.shei = 0.12f;
	}
}
}
