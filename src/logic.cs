using UnityEngine;
using System.Text;
using System.Security.Cryptography;

// Geometry helpers the objects call (segments, angles in radians, rotated rects) and the md5 of a string.
public class logic
{
	// пересекаются ли отрезки a0-a1 и b0-b1
	public static bool intersect(Vector2 a0, Vector2 a1, Vector2 b0, Vector2 b1) {
		Vector2 da = a1-a0, db = b1-b0, d0 = b0-a0;
		float d = da.x*db.y-da.y*db.x;
		if(d==0) return false;	// параллельны
		float t = (d0.x*db.y-d0.y*db.x)/d;
		float u = (d0.x*da.y-d0.y*da.x)/d;
		return t>=0 && t<=1 && u>=0 && u<=1;
	}

	// точка пересечения прямых a0-a1 и b0-b1 (для параллельных - a0)
	public static Vector2 intersect_pos(Vector2 a0, Vector2 a1, Vector2 b0, Vector2 b1) {
		Vector2 da = a1-a0, db = b1-b0, d0 = b0-a0;
		float d = da.x*db.y-da.y*db.x;
		if(d==0) return a0;
		return a0+da*((d0.x*db.y-d0.y*db.x)/d);
	}

	// угол в (-PI, PI]
	public static float a_norm(float a) {
		a = Mathf.Repeat(a+Mathf.PI, Mathf.PI*2);
		return a==0? Mathf.PI : a-Mathf.PI;
	}

	// поворот вектора на угол a
	public static Vector2 vrot(Vector2 v, float a) {
		float c = Mathf.Cos(a), s = Mathf.Sin(a);
		return new Vector2(v.x*c-v.y*s, v.x*s+v.y*c);
	}

	// интерполяция углов по кратчайшей дуге
	public static float a_ler(float a0, float a1, float k) {
		return a0+a_norm(a1-a0)*k;
	}

	public static Vector3[] vc22vc3(Vector2[] vc) {
		Vector3[] ret = new Vector3[vc.Length];
		for(int i=0;i<vc.Length;i++) ret[i] = vc[i];
		return ret;
	}

	// точка в прямоугольнике rt, повернутом на rot вокруг cnp
	public static bool is_dot_inarect(Vector2 p, Rect rt, Vector2 cnp, float rot) {
		return rt.Contains(cnp+vrot(p-cnp, -rot));
	}

	// точка ближе hm к ломаной pts
	public static bool is_dot_inlines(Vector2 p, Vector2[] pts, float hm) {
		for(int i=0;i<pts.Length-1;i++) {
			Vector2 v = pts[i+1]-pts[i];
			float l = v.sqrMagnitude;
			float t = l>0? Mathf.Clamp01(Vector2.Dot(p-pts[i], v)/l) : 0;
			if((pts[i]+v*t-p).magnitude<hm) return true;
		}
		return false;
	}

	// позиция меню (доли) в единицы экрана: y 0..1 снизу вверх, x в тех же 15 единицах от левого края
	public static Vector2 ppos(Vector2 p) {
		return new Vector2(15*world.y2xk*p.x, 30/world.xscl*p.y);
	}

	public static string crypt_md5(string s) {
		byte[] h = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(s));
		StringBuilder sb = new StringBuilder();
		foreach(byte b in h) sb.Append(b.ToString("x2"));
		return sb.ToString();
	}
}
