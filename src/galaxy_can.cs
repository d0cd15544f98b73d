/*
 * Builds and animates one room card in a scrolling room-select strip. init() must run after g_i,
 * g_rm and is_newroom are set. It creates the card's face sprite and a sign hanging on two ropes,
 * which carries the room name, an unlock subtitle or coin progress, and a lock icon when closed.
 * For the new-levels card it instead builds a layered animated creature. Each frame, Update()
 * either places the card by its index against the scroll offset from move_position() and animates
 * selection and sway, or moves the single shared lvl_ghost card to a corner. The static fields
 * selected, sel_ps and lvl_ghost are shared by every instance.
 */
using System;
using UnityEngine;

[Serializable]
public class galaxy_can : MonoBehaviour
{
    [NonSerialized]
    public static bool is_jmp_animation_prep;
    [NonSerialized]
    public static galaxy_can selected;
    [NonSerialized]
    public static Vector2 sel_ps;
    [NonSerialized]
    public static galaxy_can lvl_ghost;
    [NonSerialized]
    public static float anim_tm0 = 60f / 500f;
    [NonSerialized]
    public static float an_jmp0a = 0.4f;
    [NonSerialized]
    public static float an_jmp0b = 18f / 60f;
    [NonSerialized]
    public static float tm_r2l0 = 0.6f;
    [NonSerialized]
    public static float p_dx = -4.2f;

    /// <summary>
    /// Slot index in the strip; multiplied by room_select.d_sh to give the card's resting x.
    /// </summary>
    public int g_i;
    /// <summary>
    /// Room number: -1 to 2 select the sign text and unlock threshold, and face textures are looked
    /// up as "lvl_p_" + (g_rm + 1); values of -9 or less build no face or sign.
    /// </summary>
    public int g_rm;
    public bool is_newroom;

    public Transform s_can;
    public atlas al_face;
    public Transform al_base;
    public atlas al_place;
    public atlas al_wr0;
    public atlas al_wr1;
    public float p_sin;
    public float w_hh;
    public float p_hh;
    public atlas al_coin;
    public float d_sin;
    public atlas atl_blink;
    public float blink_tm;
    public int blink_cr;
    public mlabel lb_name;
    public mlabel lb_name1;
    public mlabel lb_coins;
    /// <summary>
    /// Number of room_select.snum needed to open the room; 0 means no requirement remains.
    /// </summary>
    public int opn_cnt;
    public Vector3 s_can_fp;
    public float gal_tanm0;
    public float gal_tanm;
    public float gal_tanb;
    /// <summary>
    /// Wobble strength from 0 to 1 for the sign while the card is selected; apl_f is the wobble
    /// phase in radians.
    /// </summary>
    public float apl_k;
    public float apl_f;
    /// <summary>
    /// Scroll position for this card, set by move_position and subtracted from the card's slot
    /// position in Update.
    /// </summary>
    public float sh_y;
    /// <summary>
    /// Seconds left in the ghost transition; it drops to zero or below once the transition has
    /// finished.
    /// </summary>
    public float tm_r2l;
    /// <summary>
    /// Local position and scale captured by make_levelghost; they are the start values of the ghost
    /// transition.
    /// </summary>
    public Vector2 st_pos;
    public Vector3 st_scl;

    public atlas body_new_lvl_anim;
    public atlas eye_new_lvl_anim;
    public atlas language_new_lvl_anim;
    public atlas mouth_new_lvl_anim;
    public atlas nose_new_lvl_anim;
    public atlas steam_1_new_lvl_anim;
    public atlas steam_2_new_lvl_anim;
    public atlas steam_3_new_lvl_anim;
    public atlas tail_new_lvl_anim;
    /// <summary>
    /// Running time for the new-levels creature animation, advanced in update_lastdish_animation.
    /// </summary>
    public float atm;
    /// <summary>
    /// Steam puff timers: a negative vistm is a hidden delay, a positive one is progress through a
    /// puff lasting vistm0 seconds.
    /// </summary>
    public float steam_1_vistm;
    public float steam_1_vistm0;
    public float steam_2_vistm;
    public float steam_2_vistm0;
    public float steam_3_vistm;
    public float steam_3_vistm0;

    public virtual void init()
    {
        // xscl is only used below to place the sign's hang point: p_hh = 60 / xscl - 8.
        float xscl = world.g_xscl();
        gal_tanb = 2.23f;
        this.apl_k = 0;
        this.apl_f = 0;
        if (is_newroom)
        {
            // The new-levels face uses its own texture. The body hangs from it; eye, tongue,
            // mouth, nose and tail hang from the body so they move with it. Small negative z
            // offsets stack each part in front of its parent.
            this.al_face = atlas.create_single(this.transform, texpack.tu_byname("new_lvl_p_4"));
            this.al_face.MulScale(4);
            this.s_can = this.al_face.transform;
            this.s_can.transform.localPosition = new Vector3(p_dx, -10f, 0);
            this.body_new_lvl_anim = atlas.create_single(this.al_face.transform, texpack.tu_byname("body_new_lvl_anim"));
            this.body_new_lvl_anim.MulScale(4);
            this.body_new_lvl_anim.transform.localPosition = new Vector3(6.6f * 4, -4.4f * 4, -0.1f);
            this.eye_new_lvl_anim = atlas.create_single(this.body_new_lvl_anim.transform, texpack.tu_byname("eye_new_lvl_anim"));
            this.eye_new_lvl_anim.MulScale(4);
            this.eye_new_lvl_anim.transform.localPosition = new Vector3(-0.5075f * 4, 0.0775f * 4, -0.1f);
            this.language_new_lvl_anim = atlas.create_single(this.body_new_lvl_anim.transform, texpack.tu_byname("language_new_lvl_anim"), new Vector2(8f / 2, 4f / 2), new Vector2(0.5f, 0.5f));
            this.language_new_lvl_anim.MulScale(4);
            this.language_new_lvl_anim.transform.localPosition = new Vector3(0.1875f * 4, -0.77f * 4, -0.1f);
            // The tongue starts hidden; update_lastdish_animation shows it only during its part of
            // the loop.
            this.language_new_lvl_anim.SetVisible(false);
            this.mouth_new_lvl_anim = atlas.create_single(this.body_new_lvl_anim.transform, texpack.tu_byname("mouth_new_lvl_anim"), new Vector2(6f / 2, 2f / 2), new Vector2(0.5f, 0.5f));
            this.mouth_new_lvl_anim.MulScale(4);
            this.mouth_new_lvl_anim.transform.localPosition = new Vector3(0.205f * 4, -0.715f * 4, -0.1f);
            this.nose_new_lvl_anim = atlas.create_single(this.body_new_lvl_anim.transform, texpack.tu_byname("nose_new_lvl_anim"), new Vector2(2f / 2, 4f / 2), new Vector2(0.5f, 0.5f));
            this.nose_new_lvl_anim.MulScale(4);
            this.nose_new_lvl_anim.transform.localPosition = new Vector3(-0.725f * 4, -0.455f * 4, -0.2f);
            this.steam_1_new_lvl_anim = atlas.create_single(this.al_face.transform, texpack.tu_byname("steam_1_new_lvl_anim"));
            // The steam sprites get the colorized shader and double scale so SetAlpha can fade
            // them in update_lastdish_animation.
            this.steam_1_new_lvl_anim.SetColorizedShader();
            this.steam_1_new_lvl_anim.MulScale(8);
            this.steam_1_new_lvl_anim.transform.localPosition = new Vector3(4.115f * 4, -0.99f * 4, -0.5f);
            this.steam_2_new_lvl_anim = atlas.create_single(this.al_face.transform, texpack.tu_byname("steam_2_new_lvl_anim"));
            this.steam_2_new_lvl_anim.SetColorizedShader();
            this.steam_2_new_lvl_anim.MulScale(8);
            this.steam_2_new_lvl_anim.transform.localPosition = new Vector3(3.34f * 4, -0.6875f * 4, -0.5f);
            this.steam_3_new_lvl_anim = atlas.create_single(this.al_face.transform, texpack.tu_byname("steam_3_new_lvl_anim"));
            this.steam_3_new_lvl_anim.SetColorizedShader();
            this.steam_3_new_lvl_anim.MulScale(8);
            this.steam_3_new_lvl_anim.transform.localPosition = new Vector3(3.6425f * 4, 0.4f * 4, -0.5f);
            this.tail_new_lvl_anim = atlas.create_single(this.body_new_lvl_anim.transform, texpack.tu_byname("tail_new_lvl_anim"), new Vector2(8f / 2, 6f / 2), new Vector2(0.5f, 0.5f));
            this.tail_new_lvl_anim.MulScale(8);
            this.tail_new_lvl_anim.transform.localPosition = new Vector3(0.165f * 4, 2.55f * 4, 0.1f);
        }
        // On a new-levels card the face was already built above, so only the sign is added here
        // and the regular face is skipped.
        if (this.g_rm > -9)
        {
            if (!this.is_newroom)
            {
                this.al_face = atlas.create_single(this.transform, texpack.tu_byname("lvl_p_" + (this.g_rm + 1)));
                this.al_face.MulScale(4);
                this.s_can = this.al_face.transform;
                this.s_can.transform.localPosition = new Vector3(p_dx, -10f, 0);
            }
            // Rope geometry: anchors sit 10 units either side of the base and the sign hangs 16
            // below. slen = sqrt(10² + 16²) ≈ 18.87, so sda = asin(10 / 18.87) ≈ 32°. The ropes
            // are turned to 58° and 122° so they meet above the sign.
            float ilen = 10f;
            this.w_hh = 16f;
            this.p_hh = (60f / xscl - this.w_hh * 0.5f);
            float slen = Mathf.Sqrt(ilen * ilen + this.w_hh * this.w_hh);
            float sda = Mathf.Asin(ilen / slen) * 180 / Mathf.PI;
            // al_base is a bare pivot holding the sign, ropes and labels. Update swings it, and
            // make_levelghost reparents it separately from the face.
            this.al_base = new GameObject().transform;
            this.al_base.gameObject.name = "al_base";
            this.al_base.gameObject.layer = 8;
            this.al_base.parent = this.transform;
            this.al_base.localPosition = new Vector3(p_dx, p_hh, -0.2f);
            this.al_place = atlas.create_single(this.al_base, texpack.tu_byname("background_lvl_2"), new Vector2(1, 1), new Vector2(0.5f, 1));
            this.al_place.MulScale(4);
            this.al_wr0 = atlas.create_single(this.al_base, texpack.tu_byname("rope"), new Vector2(1, 1), new Vector2(0.09f, 0.5f));
            this.al_wr0.MulScale(4);
            this.al_wr0.transform.localPosition = new Vector3(-ilen, 0, 0.1f);
            this.al_wr0.transform.localEulerAngles = new Vector3(0, 0, 90 - sda);
            this.al_wr1 = atlas.create_single(this.al_base, texpack.tu_byname("rope"), new Vector2(1, 1), new Vector2(0.09f, 0.5f));
            this.al_wr1.MulScale(4);
            this.al_wr1.transform.localPosition = new Vector3(ilen, 0, 0.1f);
            this.al_wr1.transform.localEulerAngles = new Vector3(0, 0, 90 + sda);
            // Rooms -1 and 0 have no threshold. Room 1 needs 54 and room 2 needs 108. Other room
            // numbers leave the name text null.
            this.opn_cnt = 0;
			string s = null;
            string s1 = string.Empty;
            switch (this.g_rm)
            {
                case -1:
                    s = world.string4key("lb_kasha");
                    break;
                case 0:
                    s = world.string4key("lb_cakes");
                    break;
                case 1:
                    s = world.string4key("lb_chocolate");
                    this.opn_cnt = 54;
                    break;
                case 2:
                    s = world.string4key("lb_wafles");
                    this.opn_cnt = 108;
                    break;
            }
            // A threshold already met is cleared. For example, snum 60 on room 1 gives 54 <= 60,
            // so opn_cnt becomes 0 and the "opened" subtitle is used.
            if (this.opn_cnt <= room_select.snum)
                this.opn_cnt = 0;
            if (this.opn_cnt == 0)
                s1 = world.string4key("lb_opened");
            // The new-levels card overrides both texts whatever the room number set above.
            if (this.is_newroom)
            {
                s = world.string4key("lb_newlevels");
                s1 = world.string4key("lb_newlevels1");
            }
            // In freemium mode the subtitle is dropped for every room above -1, because is_opened
            // decides access by a completed level rather than a count.
            if ((this.g_rm > -1) && world.is_freemium)
                s1 = string.Empty;
            this.lb_name = mlabel.create_label(new Vector2(0, 0), s, 2);
            this.lb_name.SetColor(new Color(83f / 255, 47f / 255, 0, 1));
            this.lb_name.transform.parent = this.al_place.transform;
            this.lb_name.transform.localPosition = new Vector3(0, -6.7f, -0.1f);
            this.lb_name.transform.localScale = new Vector3(3.9f, 3.9f, 1);
            this.lb_name.gameObject.layer = 8;
            // The second label is created only when there is subtitle text, so lb_name1 can stay
            // null.
            if (s1 != string.Empty)
            {
                this.lb_name1 = mlabel.create_label(new Vector2(0, 0), s1, 2);
                this.lb_name1.SetColor(new Color(83f / 255, 47f / 255, 0, 1));
                this.lb_name1.transform.parent = this.al_place.transform;
                this.lb_name1.transform.localPosition = new Vector3(0f, -18f, -0.1f);
                this.lb_name1.transform.localScale = new Vector3(2.8f, 2.8f, 1);
                this.lb_name1.gameObject.layer = 8;
            }
            if (this.is_newroom)
            {
                this.lb_name.transform.localScale = new Vector3(2.8f, 2.8f, 1);
            }
            else if((this.opn_cnt > 0) && !world.is_freemium)
            {
                this.lb_coins = mlabel.create_label(new Vector2(0, 0), string.Empty + room_select.snum + " / " + this.opn_cnt, 1);
                this.lb_coins.SetFont("euro_num");
                this.lb_coins.SetSize(0.21f);
                this.lb_coins.SetColor(new Color(83f / 255, 47f / 255, 0, 1));
                this.lb_coins.transform.parent = this.al_place.transform;
                this.lb_coins.transform.localPosition = new Vector3(4.6f, -18f, -0.1f);
                this.lb_coins.transform.localScale = new Vector3(3.75f, 3.75f, 1);
                this.lb_coins.gameObject.layer = 8;
                // The icon shifts further left as the count gains digits, so it stays clear of the
                // text: -10.7 for 1 digit, -12.3 for 2, -14.1 for 3 or more.
                float px = 0;
                if (room_select.snum < 10)
                {
                    px = -10.7f;
                }
                else
                {
                    if (room_select.snum < 100)
                        px = -12.3f;
                    else
                        px = -14.1f;
                }
                this.al_coin = atlas.create_single(this.al_place.transform, texpack.tu_byname("candy_training_110x110"));
                this.al_coin.MulScale(4);
                this.al_coin.transform.localPosition = new Vector3(px, -18f, -0.1f);
            }

            if (!this.is_opened())
            {
                atlas al = atlas.create_single(this.al_place.transform, texpack.tu_byname("lock"));
                al.MulScale(4);
                al.transform.localPosition = new Vector3(16.4f, -24.8f, -0.1f);
            }
        }

        // s_can stays null when no face was built (g_rm of -9 or less on a regular card), so its
        // start position is only recorded when it exists.
        if (this.s_can != null)
            this.s_can_fp = this.s_can.localPosition;
        this.transform.localScale = new Vector3(0.25f, 0.25f, 1);
    }

    public virtual bool is_opened()
    {
        // A new-levels card never counts as opened, because result keeps its false start value.
        bool result = false;
        if (!this.is_newroom)
            if (world.is_freemium)
            {
                // In freemium mode room -1 is open, rooms above -1 open once level max_freelevel -
                // 1 of room -1 is completed, and lower room numbers stay closed.
                result = (this.g_rm == -1);
                if (this.g_rm > -1)
                    result = info_room.lv_info(-1, world.max_freelevel - 1).is_completed;
            }
            else
            {
                // Otherwise the count must reach opn_cnt, which is 0 for rooms -1 and 0, or the
                // cheat flag opens everything.
                result = (room_select.snum >= this.opn_cnt);
                if (!result)
                {
                    result = world.is_cheat_levelopen;
                }
            }
        return result;
    }

    public virtual void move_position(float px, float shk)
    {
        // Update subtracts sh_y from g_i * d_sh, so adding d_sh here moves the whole strip by one
        // slot.
        this.sh_y = px + room_select.d_sh;
    }

    public virtual void make_focused()
    {
    }

    public virtual void make_touched()
    {
    }

    /// <summary>
    /// Needs a card built with g_rm above -9, since it uses al_base and s_can.
    /// </summary>
    public virtual void make_levelghost()
    {
        galaxy_can.lvl_ghost = this;
        this.st_pos = this.transform.localPosition;
        this.st_scl = this.transform.localScale;
        // Setting transform.parent keeps the world pose and rewrites the local values. Restoring
        // the saved local scale and position afterwards keeps the same local pose under the new
        // parent, where the transition starts from.
        this.transform.parent = entity.ambience.transform;
        // The sign is moved under a separate parent so it can fade and be destroyed apart from the
        // face.
        this.al_base.parent = entity.amb_onlevel.transform;
        this.s_can.gameObject.layer = 12;
        this.transform.localScale = this.st_scl;
        this.transform.localPosition = this.st_pos;
        this.tm_r2l = tm_r2l0;
    }

    public virtual void make_fade(float fk)
    {
        // Only alpha changes; the sign parts are null-checked, but s_can must exist.
        Color clr = new Color(1, 1, 1, fk);
        if (this.al_place != null)
            this.al_place.SetColor(clr);
        if (this.al_wr0 != null)
            this.al_wr0.SetColor(clr);
        if (this.al_wr1 != null)
            this.al_wr1.SetColor(clr);
        if (this.al_coin != null)
            this.al_coin.SetColor(clr);
        this.s_can.renderer.material.color = clr;
    }

    public virtual void update_label()
    {
        // Refreshes the progress text after snum changes; cards without a progress label are
        // skipped.
        if (this.lb_coins != null)
            this.lb_coins.SetText(string.Empty + room_select.snum + " / " + this.opn_cnt);
    }

    public virtual void Update()
    {
        float dt = Time.deltaTime;
        // eye_new_lvl_anim exists only on new-levels cards, so only those run the creature
        // animation.
        if(this.eye_new_lvl_anim != null)
        {
            this.update_lastdish_animation();
        }

        if (galaxy_can.lvl_ghost == this)
        {
            // Target point for the ghost. x is later offset by the camera position so the card
            // stays at a fixed screen x.
            Vector2 cpos = new Vector2(4.9f, -15f / world.xscl + 6.4f);
            if (!(this.tm_r2l <= 0))
            {
                this.tm_r2l -= dt;
                // lk1 runs from 0 to 1 over the transition; with 0.3 s left of 0.6, lk1 = 0.5 and
                // scale is halfway to 60%.
                float lk1 = 1f - this.tm_r2l / tm_r2l0;
                Vector3 newsc = this.st_scl * 0.6f;
                this.transform.localScale = Vector3.Lerp(this.st_scl, newsc, lk1);
                cpos = Vector2.Lerp(this.st_pos, cpos, lk1);
                // The sign fades out in the first half only: alpha = 1 - 2 * lk1, so at lk1 = 0.25
                // alpha is 0.5, and from lk1 = 0.5 it is left unchanged.
                if (!(lk1 >= 0.5f))
                {
                    lk1 = 1f - lk1 * 2f;
                    Color cl = new Color(1, 1, 1, lk1);
                    if (this.al_place != null)
                        this.al_place.SetColor(cl);
                    if (this.al_wr0 != null)
                        this.al_wr0.SetColor(cl);
                    if (this.al_wr1 != null)
                        this.al_wr1.SetColor(cl);
                    if (this.al_coin != null)
                        this.al_coin.SetColor(cl);
                }
                // Runs on the one frame where the timer crosses zero; after that the outer test
                // fails and only the position is set.
                if (!(this.tm_r2l > 0))
                {
                    this.transform.localScale = newsc;
                    // Counter-scales the face against the shrunken card. With st_scl 0.25, newsc
                    // is 0.15 and the face gets about 6.67. The small texture and the destroyed
                    // sign finish the switch.
                    this.al_face.transform.localScale = new Vector3(1 / newsc.x, 1 / newsc.y, 1);
                    this.al_face.make_unitset(0, texpack.tu_byname("lvl_p_" + (this.g_rm + 1) + "_small"));
                    world.t2accurate(this.al_face.transform);
                    UnityEngine.Object.Destroy(this.al_base.gameObject);
                }
            }
            this.transform.localPosition = new Vector3(cpos.x + control.w.mcam.localPosition.x, cpos.y, -35);
        }
        else
        {
            float d_1sh = room_select.d_1sh;
            float d_sh = room_select.d_sh;
            if (this.al_face != null)
            {
                float jask = this.al_face.transform.localScale.x;
                float jacolh = 1.04f;
                bool is_skip = false;
                bool is_animjmp = false;
                // Selected card, case y < 5: the face grows at 0.8 per second up to 1.04, and
                // is_skip keeps the shrink step below from undoing it.
                if (galaxy_can.selected == this)
                {
                    if (galaxy_can.sel_ps.y < 5)
                    {
                        if (jask < jacolh)
                        {
                            jask += dt * 0.8f;
                            if (jask > jacolh)
                                jask = jacolh;
                            this.al_face.transform.localScale = new Vector3(jask, jask, 1);
                        }
                        is_skip = true;
                    }
                    else
                    {
                        // Selected card, other case: wobble strength ramps toward 1 at 2.3 per
                        // second; is_animjmp stops the decay below.
                        if (this.apl_k < 1)
                        {
                            this.apl_k += dt * 2.3f;
                            if (this.apl_k > 1)
                                this.apl_k = 1;
                        }
                        is_animjmp = true;
                    }
                }
                // Any face left above normal size eases back to 1 at 0.36 per second.
                if ((!is_skip) && (jask > 1))
                {
                    jask -= dt * 0.36f;
                    if (jask < 1)
                        jask = 1;
                    this.al_face.transform.localScale = new Vector3(jask, jask, 1);
                }
                if (this.apl_k > 0)
                {
                    if (!is_animjmp)
                    {
                        this.apl_k -= dt * 2.3f;
                        if (this.apl_k < 0)
                            this.apl_k = 0;
                    }
                    // The wobble frequency follows its strength: the phase speed goes from 9.66
                    // rad/s when faint to 13.8 rad/s at full. The sign scale swings by up to
                    // ±1.2%.
                    this.apl_f += (0.7f + (1 - 0.7f) * this.apl_k) * dt * 13.8f;
                    float jask1 = 1f + Mathf.Sin(this.apl_f) * this.apl_k * 0.012f;
                    this.al_place.transform.localScale = new Vector3(jask1, jask1, 1);
                }
            }
            // Distance from the strip center. tgy is 1 at center, 0.5 one slot away and 0 from two
            // slots on. It pulls centered cards toward the camera in z, and the x spacing is
            // compressed to 70%.
            float tgx = 0 + this.g_i * d_sh - sh_y;
            float tgy = 1f - Mathf.Abs(tgx) / d_sh / 2f;
            if (tgy < 0) tgy = 0;
            float tgm = 0.7f;
            float tgn = (tgy - tgm) / (1f - tgm);
            if (tgn < 0) tgn = 0;
            this.transform.localPosition = new Vector3(tgx * tgm, 0, -tgy);
            if (this.atl_blink != null)
            {
                // Blink cycle: after 3 s the timer restarts at a random negative delay of up to 2
                // s. Frames 0 to 8 play during the first 0.9 s. Frame 9, or any negative time,
                // hides the overlay.
                this.blink_tm += dt;
                if (this.blink_tm > 3)
                {
                    this.blink_tm = -UnityEngine.Random.value * 2;
                }
                int bcr = (int)(this.blink_tm / 0.1f);
                if ((bcr < 0) || (bcr > 9))
                    bcr = 9;
                // The sprite is only touched when the frame number changes.
                if (this.blink_cr != bcr)
                {
                    this.blink_cr = bcr;
                    if (this.blink_cr == 9)
                        this.atl_blink.SetVisible(false);
                    else
                    {
                        this.atl_blink.SetVisible(true);
                        this.atl_blink.SetCadr(this.blink_cr);
                    }
                }
                // The candy icon rocks by up to ±11.2°, with a small random jitter in phase speed.
                this.d_sin += dt * (0.9f + 0.2f * UnityEngine.Random.value);
                this.al_coin.transform.eulerAngles = new Vector3(0, 0, Mathf.Sin(this.d_sin * 7.6f) * 11.2f);
            }
            if (this.al_base != null)
            {
                // Sway angle alalpha = 0.1 * sin(0.9 t) radians, about ±5.7°. The base moves on a
                // circle of radius w_hh around a pivot 16 above p_hh. At alalpha 0.1 that gives x
                // ≈ 1.6 and y ≈ 0.08 while the sign tilts by the same angle.
                this.p_sin += dt;
                float ppmk = (1f * 0.1f);
                float alalpha = Mathf.Sin(this.p_sin * 0.9f) * ppmk;
                this.al_base.transform.localPosition = new Vector3(p_dx + Mathf.Sin(alalpha) * this.w_hh, this.p_hh + (1f - Mathf.Cos(alalpha)) * this.w_hh, -0.2f);
                this.al_base.localEulerAngles = new Vector3(0, 0, alalpha * 180 / Mathf.PI);
            }

        }

    }

    public virtual void update_lastdish_animation()
    {
        // Dividing by game_timescale keeps the creature's speed independent of the game's time
        // scale.
        float dt = Time.deltaTime / world.game_timescale;

        this.atm += dt;

        // One animation tick every 0.12 s, with a 40-tick main loop of 4.8 s.
        int ai = (int)(this.atm / 0.12f);

        int det = ai % 40;
        // Ticks 0 to 6 flip the nose between frames 0 and 1. Ticks 7 to 14 show tongue frames 0 to
        // 7. Ticks 31 to 39 change nothing, so the last frames hold.
        if (det < 7)
            this.nose_new_lvl_anim.SetCadr(det % 2);
        else
        {
            if (det < 15)
            {
                this.language_new_lvl_anim.SetVisible(true);
                this.language_new_lvl_anim.SetCadr(det - 7);
            }
            else
            {
                if (det < 31)
                {
                    this.language_new_lvl_anim.SetVisible(false);
                    // Each mouth frame is held 2 ticks, and frame 3 maps to 1. Ticks 15 to 30 play
                    // mouth frames 0, 1, 2, 1 twice.
                    det = ((det - 7 - 8) / 2) % 4;
                    if (det == 3) det = 1;
                    this.mouth_new_lvl_anim.SetCadr(det);
                }
            }
        }
        // The eye overlay shows on ticks 31 and 32 of a 33-tick cycle; since 33 does not divide
        // 40, it drifts against the main loop.
        this.eye_new_lvl_anim.SetVisible((ai % 33) > 30);
        // The tail ping-pongs with each value held 2 ticks: tick 0 gives 11, tick 22 gives 0 and
        // tick 24 gives 1. It needs tail frames 0 to 11.
        this.tail_new_lvl_anim.SetCadr(Mathf.Abs((((ai / 2) % 22)) - 11));

        // Each puff runs for vistm0 seconds (1 to 1.6 s) and then hides for a random 0.5 to 1.7 s.
        // If both timers start at zero, the first call goes straight into a hidden delay.
        steam_1_vistm += dt;
        if (steam_1_vistm > steam_1_vistm0)
        {
            steam_1_vistm = -0.5f - UnityEngine.Random.value * 1.2f;
            steam_1_vistm0 = 1f + UnityEngine.Random.value * 0.6f;
            this.steam_1_new_lvl_anim.SetVisible(false);
        }
        else
        {
            if (steam_1_vistm > 0)
            {
                this.steam_1_new_lvl_anim.SetVisible(true);
                // Alpha follows sin(pi * t / duration), rising from 0 to 1 at mid-puff and back to
                // 0.
                steam_1_new_lvl_anim.SetAlpha(Mathf.Sin((steam_1_vistm / steam_1_vistm0) * Mathf.PI));
            }
        }

        // Second puff, with the same timing rules as the first but its own random delays.
        steam_2_vistm += dt;
        if (steam_2_vistm > steam_2_vistm0)
        {
            steam_2_vistm = -0.5f - UnityEngine.Random.value * 1.2f;
            steam_2_vistm0 = 1f + UnityEngine.Random.value * 0.6f;
            this.steam_2_new_lvl_anim.SetVisible(false);
        }
        else
        {
            if (steam_2_vistm > 0)
            {
                this.steam_2_new_lvl_anim.SetVisible(true);
                steam_2_new_lvl_anim.SetAlpha(Mathf.Sin((steam_2_vistm / steam_2_vistm0) * Mathf.PI));
            }
        }

        // Third puff, with the same rules; the independent timers keep the three puffs out of
        // step.
        steam_3_vistm += dt;
        if (steam_3_vistm > steam_3_vistm0)
        {
            steam_3_vistm = -0.5f - UnityEngine.Random.value * 1.2f;
            steam_3_vistm0 = 1f + UnityEngine.Random.value * 0.6f;
            this.steam_3_new_lvl_anim.SetVisible(false);
        }
        else
        {
            if (steam_3_vistm > 0)
            {
                this.steam_3_new_lvl_anim.SetVisible(true);
                steam_3_new_lvl_anim.SetAlpha(Mathf.Sin((steam_3_vistm / steam_3_vistm0) * Mathf.PI));
            }
        }
    }

    public virtual void Main()
    {
    }
}
