/*
 * Picks a device folder, scale factor and texture format flags from the platform and the screen's
 * longer side, then builds sprite descriptors from the atlas XML files that Resources loads from
 * that folder. initialize must run first, because every later lookup and path is built from the
 * tx_path and tx_ext it sets. A second, optional set of atlases can be loaded from a subfolder
 * with load_additional, turned into scene objects by preload_addit_tex, and released by
 * unload_additional. tu_byname searches the main descriptors, then loose textures, then the
 * additional set, and falls back to the first main descriptor.
 */
using System;
using System.Xml;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class texpack : MonoBehaviour
{
	[NonSerialized]
	public static texpack w;

	[NonSerialized]
	public static bool is_editor = false;
	[NonSerialized]
	public static bool is_web = false;
	[NonSerialized]
	public static bool is_macOs = false;
	[NonSerialized]
	public static bool is_android = false;
	[NonSerialized]
	public static bool is_iPhone = false;
	[NonSerialized]
	public static bool is_iPad = false;
	[NonSerialized]
	public static bool is_2x = false;
	[NonSerialized]
	public static bool is_iPh5 = false;
	[NonSerialized]
	public static bool is_pvr = false;
	[NonSerialized]
	public static texunit[] tun;
	[NonSerialized]
	public static int tu_cnt = 0;
	[NonSerialized]
	public static string tx_path;
	[NonSerialized]
	public static string dv_path;
	[NonSerialized]
	public static string tx_ext;
	[NonSerialized]
	public static string atl_path;
	[NonSerialized]
	public static int atl_cnt = 0;

	[NonSerialized]
	public static string addt_path;
	[NonSerialized]
	public static texunit[] addt_tun;
	[NonSerialized]
	public static atlas[] addt_preatlas;
	[NonSerialized]
	public static int addt_tu_cnt = 0;
	[NonSerialized]
	public static int addt_atl_cnt = 0;

	[NonSerialized]
	public static string bmf_ex = "";
	
	[NonSerialized]
	public static float scl_k = 1f;

	public static void initialize()
	{
		string sxml;
		TextAsset fastxml;
		XmlDocument doc = new XmlDocument();
		XmlNodeList scroot;
		tx_path = "tex/_tpack/";
		dv_path = "";
		tx_ext = "";

		RuntimePlatform platform = Application.platform;
		string im_dev = SystemInfo.graphicsDeviceName;
		print("running platform: " + platform + ";  on device:"+im_dev);

		float ssw = Screen.width;
		float ssh = Screen.height;
		// Swap so ssh holds the longer side, so the result does not depend on orientation; for
		// example, a 1024x768 landscape screen gives ssh 1024.
		if(ssh<ssw) {float ttt = ssh; ssh = ssw; ssw = ttt;}

		// Editor runs are handled as Android and web players as iPhone, so they reuse those device
		// folders.
		if(platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor) {is_editor = true; platform = RuntimePlatform.Android;}
		if(platform == RuntimePlatform.OSXWebPlayer || platform == RuntimePlatform.WindowsWebPlayer) {is_web = true; platform = RuntimePlatform.IPhonePlayer;}

		// embedded platform detecting
		if(platform == RuntimePlatform.OSXPlayer)
		{
			is_macOs = true;
			is_pvr = true;
		}
		else if(platform == RuntimePlatform.Android)
		{
			is_android = true;
			// android devices definitions
			     if(im_dev == "Motorola Droid") ssh = 480;
			else if(im_dev == "Google Nexus One")  ssh = 480;

			     // An Android long side under 520 selects andr_lo with scale 2; for example, 854
			     // selects andr_hi with scale 1 and sets is_2x.
			     if(ssh < 520)	{dv_path = "andr_lo"; scl_k = 2f;}
			else 				{dv_path = "andr_hi"; scl_k = 1f; is_2x = true;}
			is_pvr = false;
		}
		else if(platform == RuntimePlatform.IPhonePlayer)
		{
			// ios devices definitions
			switch((int)ssh)
			{
			case 1024:
				dv_path = "iPd"; scl_k = 0.9375f; is_iPad = true; break;
			case 2048:
				dv_path = "iPd2x"; scl_k = 0.46875f; is_iPad = true; is_2x = true; break;
			case 480:
				dv_path = "iPh"; scl_k = 2f; is_iPhone = true; break;
			case 1136:
				dv_path = "iPh2x"; scl_k = 1f; is_iPhone = true; is_iPh5 = true; tx_ext = "P5"; break;
			default:
				dv_path = "iPh2x"; scl_k = 1f; is_iPhone = true; is_2x = true; break;
			}
			is_pvr = true;
		}
		
		tx_path += dv_path; //_tpack/iPh2x/_na/ etc.
		tu_cnt = 0;
		atl_cnt = 0;
		atl_path = tx_path + "/texpack_";
		// First pass: loads texpack_0t, texpack_1t and so on until one is missing, counting
		// atlases and sprite elements to size tun; a gap in the numbering ends the scan there.
		while(true)
		{
			fastxml = (Resources.Load(atl_path+atl_cnt+"t")) as TextAsset;
			if(fastxml)
			{
				sxml = fastxml.text;
				doc.LoadXml(sxml);
				scroot = doc.GetElementsByTagName("sprite");
				atl_cnt++;
				tu_cnt += scroot.Count;
			}
			else
				break;
		}
		tun = new texunit[tu_cnt]; //create
		print("create "+tu_cnt+" texture units in "+atl_cnt+" atlases from ["+tx_path+"]");
		int inox = 0;
		// Second pass re-reads the same XML and fills tun in atlas order, so each descriptor's
		// index equals its position in tun and z is its atlas index.
		for(int z=0; z<atl_cnt; z++)
		{
			fastxml = (Resources.Load(atl_path+z+"t")) as TextAsset;
			if(fastxml)
			{
				sxml = fastxml.text;
				doc.LoadXml(sxml);
				scroot = doc.GetElementsByTagName("sprite");
				for(int q=0; q<scroot.Count; q++)
				{
					tun[inox] = texunit.create_from(scroot[q].Attributes, "", inox, z);
					inox++;
				}
			}
		}
	}

	public static void load_additional(string _path)
	{
		// Loads only while no additional set is counted, so a second call with another path before
		// unload_additional keeps the old set.
		if(addt_tu_cnt==0)
		{
			string sxml;
			TextAsset fastxml;
			XmlDocument doc = new XmlDocument();
			XmlNodeList scroot;
			XmlAttributeCollection scatt;

			if(tx_ext!="") _path = _path+tx_ext;

			addt_path = _path;
			addt_tu_cnt = 0;
			addt_atl_cnt = 0;
			
			while(true)
			{
				fastxml = (Resources.Load(tx_path+"/"+addt_path+"/texpack_"+addt_atl_cnt+"t")) as TextAsset;
				if(fastxml)
				{
					sxml = fastxml.text;
					doc.LoadXml(sxml);
					scroot = doc.GetElementsByTagName("sprite");
					addt_atl_cnt++;
					addt_tu_cnt += scroot.Count;
				}
				else
					break;
			}
			addt_tun = new texunit[addt_tu_cnt]; //create
			print("create "+addt_tu_cnt+" additional texture units in "+addt_atl_cnt+" atlases from ["+addt_path+"]");
			int inox = 0;
			for(int z=0; z<addt_atl_cnt; z++)
			{
				fastxml = (Resources.Load(tx_path+"/"+addt_path+"/texpack_"+z+"t")) as TextAsset;
				if(fastxml)
				{
					sxml = fastxml.text;
					doc.LoadXml(sxml);
					scroot = doc.GetElementsByTagName("sprite");
					for(int q=0; q<scroot.Count; q++)
					{
						addt_tun[inox] = texunit.create_from(scroot[q].Attributes, addt_path, inox, z);
						inox++;
					}
				}
			}
		}
	}
	
	public static void preload_addit_tex()
	{
		// Takes its count and path from load_additional; if load_additional has not run, the array
		// is empty.
		addt_preatlas = new atlas[addt_atl_cnt];
		print("preload_addit_tex :"+addt_atl_cnt);
		for(int i=0; i<addt_atl_cnt; i++)
		{
			addt_preatlas[i] = atlas.create(entity.amb_onlevel.transform, new Vector3(-5555f, -5555f, 0f), 
			                                (Texture2D) Resources.Load(tx_path+"/"+addt_path+"/texpack_"+i, typeof(Texture2D)), 1);
			addt_preatlas[i].make_fullatlas();
		}
	}

	public static void unload_additional()
	{
		addt_path = "";
		
		// addt_tu_cnt is reset only after the loop that uses it; addt_atl_cnt is not reset here
		// but is recounted by the next load_additional.
		for(int u=0; u<addt_tu_cnt; u++) addt_tun[u] = null;
		addt_tun = null;
		
		if(addt_preatlas!=null) {
			for(int j=0; j<addt_atl_cnt; j++) {
				Destroy(addt_preatlas[j].gameObject);
				addt_preatlas[j] = null;
			}
		}
		addt_preatlas = null;

		addt_tu_cnt = 0;
	}

	public static texunit tu_byname(string _tu_name)
	{
		texunit rtu=null;
		
		int i=0;
		// Linear search by exact name that stops at the first match.
		while(i<tu_cnt && rtu==null)
		{
			if(_tu_name==tun[i].name) rtu = tun[i];
			i++;
		}
		// When tx_ext is set, the suffixed loose texture is tried before the plain name.
		if(rtu==null && tx_ext!="") rtu = texunit.create_from(_tu_name+tx_ext,"");
		if(rtu==null) rtu = texunit.create_from(_tu_name,""); //need exactly NULL without _tpack/iPh2x/_na/ etc.

		// Main entries take priority over additional ones with the same name, because this search
		// runs only while rtu is still null.
		if(addt_tu_cnt>0) {
			i=0;
			while(i<addt_tu_cnt && rtu==null)
			{
				if(_tu_name==addt_tun[i].name) rtu = addt_tun[i];
				i++;
			}
			if(rtu==null && tx_ext!="") rtu = texunit.create_from(_tu_name+tx_ext, addt_path);
			if(rtu==null) rtu = texunit.create_from(_tu_name, addt_path); //need exactly NULL without _tpack/iPh2x/_na/ etc.
		}

		// An unknown name yields tun[0], so this assumes at least one main sprite was loaded.
		if(rtu==null) 
		{
			print("!!! NULL TU from name "+_tu_name);
			rtu = tun[0];
		}
		return rtu;
	}
	
	public static Texture2D tex4name(string _tn)
	{
		// Loose textures come from tex/_pvr or tex/_png, chosen by is_pvr and not by the device
		// folder.
		return (Texture2D) Resources.Load("tex/"+((is_pvr)?"_pvr/":"_png/")+_tn, typeof(Texture2D)); //need exactly NULL without _tpack/iPh2x/_na/ etc.
	}
	
	public static Texture2D a_tex4name(string _tn)
	{
		// Same folder choice as tex4name, with "_a0" appended to the name.
		return (Texture2D) Resources.Load("tex/"+((is_pvr)?"_pvr/":"_png/")+_tn+"_a0", typeof(Texture2D));
	}
}

[Serializable]
public partial class texunit
{
	public string name; //name
	public int indx; //index in global texture unit list
	public int atli; //atlas index
	public string atls; //atlas name
	public Vector4 rct; //relative rect
	public string txpath;
	public texv_type tvtype;
	public Vector2 cdrs;
	public Vector2 anc;

	/// <summary>
	/// Builds a descriptor for one texture at tx_path/[_tp/]_na/_txn, for example
	/// tex/_tpack/iPh/_na/logo, and returns null if no texture is found there. rct holds the pixel
	/// size, and indx and atli of -1 mark it as not coming from an atlas.
	/// </summary>
	public static texunit create_from(string _txn, string _tp)
	{
		texunit rptu=null;
		
		string tpth = texpack.tx_path;
		if(_tp!="") tpth += ("/"+_tp);
		tpth += ("/_na/"+_txn);
		Texture2D fa = (Texture2D) Resources.Load(tpth);
		if(fa)
		{
			float fw = fa.width;
			float fh = fa.height;
			rptu = new texunit();
			rptu.name   = _txn;
			rptu.indx   = -1;
			rptu.atli   = -1;
			rptu.rct    = new Vector4(0f, 0f, fw, fh);
			rptu.tvtype = texv_type.tv_transparent;
			rptu.cdrs   = new Vector2(1f, 1f);
			rptu.anc    = new Vector2(0.5f, 0.5f);
			rptu.txpath = tpth;
		}
		return rptu;
	}

	public virtual Texture2D texture()
	{
		return (Texture2D) Resources.Load(txpath, typeof(Texture2D));
	}

	public virtual Texture2D a_texture()
	{
		// Loads the companion texture at the same path with "_a0" appended.
		return (Texture2D) Resources.Load(txpath+"_a0", typeof(Texture2D));
	}
}
