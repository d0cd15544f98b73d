using System;
using System.Xml;
using UnityEngine;
using System.Globalization;

public partial class texunit
{
	/// <summary>
	/// Builds a unit from one &lt;sprite&gt; of atlas file _ati (texpack_&lt;_ati&gt;t): n is its name and
	/// x, y, w, h its rect in pixels on the atlas texture texpack_&lt;_ati&gt;, y counted down from the
	/// top. _tp is the additional pack folder or empty, _ix the unit's slot in its list.
	/// </summary>
	public static texunit create_from(XmlAttributeCollection ac, string _tp, int _ix, int _ati)
	{
		texunit rptu = new texunit();
		rptu.name   = ac["n"].Value;
		rptu.indx   = _ix;
		rptu.atli   = _ati;
		rptu.atls   = "texpack_"+_ati;
		rptu.rct    = new Vector4(float.Parse(ac["x"].Value, CultureInfo.InvariantCulture), float.Parse(ac["y"].Value, CultureInfo.InvariantCulture), float.Parse(ac["w"].Value, CultureInfo.InvariantCulture), float.Parse(ac["h"].Value, CultureInfo.InvariantCulture));
		rptu.tvtype = texv_type.tv_transparent;
		rptu.cdrs   = new Vector2(1f, 1f);
		rptu.anc    = new Vector2(0.5f, 0.5f);
		rptu.txpath = texpack.tx_path+((_tp!="")?("/"+_tp):"")+"/"+rptu.atls;
		return rptu;
	}
}
