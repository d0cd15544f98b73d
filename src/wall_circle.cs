/*
 * A ring of wall points that rotates at a set speed and can slide back and forth along an offset
 * vector. init reads the motion and rotation settings from XML attributes, builds a dashed rim
 * mesh on ts_circle and spawns wcr_pcnt wall entities parented to tr_rotator, so they turn with
 * it. Each frame, Update moves the whole object, advances and wraps the angle, and recomputes vcn,
 * the points' rotated positions relative to the centre. make_dot_perimetr and make_entire_perimetr
 * turn vcn into vertex and index arrays vc2 and tr2, so they need init to have sized vcn first.
 */
using UnityEngine;
using System.Globalization;

[System.Serializable]
public class wall_circle : entity {
	
	public sprite sp_center;
	public sprite sp_rotator;
	
	public bool is_acted=false;
	
	public jtakle jconn=null;
	public float un_conn_t=0.0f; // недоступный connect в секундах

	public Transform tr_rotator;
	public Transform tr_bottom;
	public GameObject ts_circle;
	public Texture ts_crcl_texture;
	public Mesh ts_mesh;

	public Vector2[] vcn;
	public Vector2[] vc2;
	public int[] tr2;
	 
	// Смещения
	public Vector2 m_vc;
	public float m_t_mov; // sec
	public float m_t_stp; // sec
	public float m_t;
	// Вращение
	public float wcr_rad;
	public float wcr_an;
	public float wcr_h;
	public int wcr_pcnt;
	public bool wcr_is_dot;
	public float wcr_vel;

	public float[] jtf_an;
	public float[] jtf_len;
	
	public virtual void OnDrawGizmos() {

		Gizmos.color=Color.green;
		
		Vector3 s=transform.localScale;
		Vector3 sc=new Vector3(1,1,1);
		if(collider) sc=(collider as BoxCollider).size;
		Gizmos.DrawWireCube(transform.position,new Vector3(s.x*sc.x,s.y*sc.y,s.z*sc.z));
		
	}
	
	public override entity init(System.Xml.XmlAttributeCollection ac) {

		transform.position=new Vector3(ps.x,ps.y,1);
	
		// Смещения
		float m_ang=(ac["m_ang"]==null)?0.0f:float.Parse(ac["m_ang"].Value, CultureInfo.InvariantCulture);
		float m_len=(ac["m_len"]==null)?0.0f:float.Parse(ac["m_len"].Value, CultureInfo.InvariantCulture);
		// m_ang is in radians; e.g. m_ang=0 and m_len=2 give m_vc=(2,0).
		m_vc=new Vector2(Mathf.Cos(m_ang),Mathf.Sin(m_ang))*m_len;
		m_t_mov=(ac["m_t_mov"]==null)?1.0f:float.Parse(ac["m_t_mov"].Value, CultureInfo.InvariantCulture);
		m_t_stp=(ac["m_t_stop"]==null)?1.0f:float.Parse(ac["m_t_stop"].Value, CultureInfo.InvariantCulture);
		
		// Вращение
		wcr_rad=float.Parse(ac["wcr_rad"].Value, CultureInfo.InvariantCulture);
		wcr_an=float.Parse(ac["wcr_an"].Value, CultureInfo.InvariantCulture);
		wcr_h=float.Parse(ac["wcr_h"].Value, CultureInfo.InvariantCulture);
		wcr_pcnt=int.Parse(ac["wcr_pcnt"].Value);
		wcr_is_dot=int.Parse(ac["wcr_is_dot"].Value)==1;
		if(ac["wcr_vel"]!=null)
			wcr_vel=float.Parse(ac["wcr_vel"].Value, CultureInfo.InvariantCulture)/world.game_timescale; // тоже самое для прощения
		
		jconn=null;
		vcn=new Vector2[wcr_pcnt];
		for(int i=0;i<wcr_pcnt;i++) {
			vcn[i]=new Vector2(0,0);
		}
		
		is_wall=true;
		
		jtf_an=new float[world.w.n_takles];
		jtf_len=new float[world.w.n_takles];
		
		// wall_circle с кружочком обода. Делаем отрисовку круга
		MeshRenderer mr=ts_circle.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
			mr.castShadows=false;
			mr.receiveShadows=false;
			mr.material=new Material(Shader.Find("Added/SimpleAlpha"));
			mr.material.color=new Color(0.949f,0.745f,0.475f,0.7f);
			
			ts_mesh=new Mesh();
			MeshFilter meshFilter=ts_circle.AddComponent(typeof(MeshFilter)) as MeshFilter;
			meshFilter.mesh=ts_mesh;	
		
			float r=wcr_rad;
			float th=0.17f; // Толщина бордюра

			// Gives about one dash per four rim thicknesses of circumference; e.g. r=2 gives
			// 2*3.1416/0.17*0.5=18.48, so Q=18 and th becomes 2/18=0.111. A radius below about
			// 0.054 gives Q=0 and an empty mesh.
			float Q=Mathf.RoundToInt(r*Mathf.PI/th*0.5f);
			
			// 4 вершины на 1 квадратик
			Vector3[] Vertices=new Vector3[(int)Q*4];  // Массив вершин
			Vector2[] UV=new Vector2[(int)Q*4];        // Массив текстурных координат
			int[] Triangles=new int[(int)Q*6];         // Массив индексов

			th=r/Q; // по сути, расстояние между началом и окончанием
			
			for(int i=0;i<Q;i++) {
				// Dashes are evenly spaced over a full turn. Each one is 3*th long and 0.8*th
				// wide, while the spacing along the arc is 2*pi*th, so the gaps are about as long
				// as the dashes.
				float an=(0+i)/(0+Q)*Mathf.PI/0.5f;
				Vector2 vc1=new Vector2(Mathf.Cos(an),Mathf.Sin(an))*r;
				Vector2 v=new Vector2(Mathf.Cos(an),Mathf.Sin(an))*th*0.4f;
				Vector2 u=new Vector2(Mathf.Cos(an-Mathf.PI*0.5f),Mathf.Sin(an-Mathf.PI*0.5f))*th*1.5f;
//p0,p1(-),p2 - против час (+),p3(-)
				
				Vertices[i*4+0]=vc1-v-u;
				Vertices[i*4+1]=vc1-v+u;
				Vertices[i*4+2]=vc1+v+u;
				Vertices[i*4+3]=vc1+v-u;

				// Each quad is split into triangles 0-2-1 and 0-3-2.
				Triangles[i*6+0]=(i*4+0);
				Triangles[i*6+1]=(i*4+2);
				Triangles[i*6+2]=(i*4+1);
				Triangles[i*6+3]=(i*4+0);
				Triangles[i*6+4]=(i*4+3);
				Triangles[i*6+5]=(i*4+2);

				UV[i*4+0]=new Vector2(0,0);
				UV[i*4+1]=new Vector2(0,1);
				UV[i*4+2]=new Vector2(1,1);
				UV[i*4+3]=new Vector2(1,0);
			}
			
			ts_mesh.Clear();
			ts_mesh.vertices=Vertices;
			ts_mesh.uv=UV;
			ts_mesh.triangles=Triangles;
			
		for(int i=0;i<wcr_pcnt;i++) {
			
			// Цикл создания кружочков ободов
			float an=-Mathf.PI*2.0f/wcr_pcnt*i;
			Vector2 vc=new Vector2(Mathf.Cos(an)*wcr_rad,Mathf.Sin(an)*wcr_rad*wcr_h);
			float an2=Mathf.Atan2(vc.y,vc.x)*180.0f/Mathf.PI;
			float len=vc.magnitude;
		
			// The is_wallcircle flag makes each point report itself as a ring member through
			// conn_pos.
			wall w=(wall)create("wall",ps+vc,new Vector2(1,1),null);
			w.is_wallcircle=true;
			w.transform.parent=tr_rotator;
			
			w.tp=w_type.wall_circle_h;
		}
		
		sounds.inc_loop(l_snd.ls_can_rotation);
		return this;
	}
	
	public virtual void Update() {
		// Смещение
		float dt=Time.deltaTime;
		float k=0;
		// The cycle moves out over m_t_mov, holds for m_t_stp, moves back over m_t_mov and holds
		// again. With 1 s each, m_t=0.5 gives k=0.5 going out and m_t=2.5 gives k=0.5 coming back.
		// At m_t>=4 the timer drops by 4, and k stays 0 for that frame.
		if(m_vc.x!=0 || m_vc.y!=0) {
			m_t+=dt;
			if(m_t<m_t_mov)
				k=m_t/m_t_mov;
			else if(m_t<m_t_mov+m_t_stp)
				k=1;
			else if(m_t<m_t_mov+m_t_mov+m_t_stp)
				k=1.0f-(m_t-m_t_mov-m_t_stp)/m_t_mov;
			else if(m_t<m_t_mov+m_t_mov+m_t_stp+m_t_stp)
				k=0;
			else
				m_t-=(m_t_mov+m_t_mov+m_t_stp+m_t_stp);
		}
		
		// The position is rebuilt from ps each frame, so the offset never builds up.
		transform.position=new Vector3(ps.x,ps.y,1)+(Vector3)(m_vc*k);
		
		// Недоступность конекта
		if(un_conn_t>0)
			un_conn_t-=dt;
			
		// Вращение
		wcr_an+=wcr_vel*dt;
		// A single wrap keeps the angle in [-pi,pi] only while one frame's step stays under 2*pi.
		if(wcr_an>Mathf.PI)
			wcr_an-=Mathf.PI*2.0f;
		if(wcr_an<-Mathf.PI)
			wcr_an+=Mathf.PI*2.0f;
		
		tr_rotator.localEulerAngles=new Vector3(0,0,wcr_an*180/Mathf.PI);
		for(int i=0;i<wcr_pcnt;i++) {
			float an=-Mathf.PI*2.0f/wcr_pcnt*i;
			Vector2 vc=new Vector2(Mathf.Cos(an)*wcr_rad,Mathf.Sin(an)*wcr_rad*wcr_h);
			// vcn holds the same ellipse points rotated by the current angle, relative to the
			// centre and without the sliding offset.
			vcn[i]=logic.vrot(vc,wcr_an);
		}
	}

	/// <summary>
	/// Each point becomes a diamond with a half-diagonal of 0.3: four vertices and two triangles.
	/// </summary>
	public virtual void make_dot_perimetr() {
		int n=vcn.Length;
		vc2=new Vector2[n*4];
		tr2=new int[n*6];
		
		float w=0.3f;
		for(int i=0;i<n;i++) {
			vc2[i*4+0]=vcn[i]+new Vector2(-w,0);
			vc2[i*4+1]=vcn[i]+new Vector2(0,w);
			vc2[i*4+2]=vcn[i]+new Vector2(w,0);
			vc2[i*4+3]=vcn[i]+new Vector2(0,-w);
			
			tr2[i*6+0]=i*4+0;
			tr2[i*6+1]=i*4+1;
			tr2[i*6+2]=i*4+2;
			tr2[i*6+3]=i*4+0;
			tr2[i*6+4]=i*4+2;
			tr2[i*6+5]=i*4+3;
		}
	}
	
	public virtual void make_entire_perimetr() {
		int n=vcn.Length;
		
		vc2=new Vector2[n*2];
		tr2=new int[n*6];
		
		float[] an=new float[n];
		float[] v2=new float[n];
		for(int i=0;i<n;i++) {
			Vector2 p=vcn[(i+1)%n]-vcn[i];
			// an[i] is the normal of the edge from point i to point i+1: its direction plus 90
			// degrees.
			an[i]=Mathf.Atan2(p.y,p.x)+Mathf.PI*0.5f;
		}
		
		float r=0.3f;
		for(int i=0;i<n;i++) {
			// Blends the normals of the two edges that meet at point i, so the band's inner and
			// outer vertices sit 0.3 either side along a mitred direction.
			v2[i]=logic.a_ler(an[(i+n-1)%n],an[i],0.5f);
			
			Vector2 p=new Vector2(Mathf.Cos(v2[i]),Mathf.Sin(v2[i]))*r;
			
			vc2[i*2+0]=vcn[i]-p;
			vc2[i*2+1]=vcn[i]+p;
			
			tr2[i*6+0]=i*2+0;
			tr2[i*6+1]=i*2+1;
			// The modulo ties the last segment to the first pair of vertices, so n points give a
			// closed band of n quads.
			tr2[i*6+2]=(i*2+2)%(n*2);
			tr2[i*6+3]=i*2+1;
			tr2[i*6+4]=(i*2+3)%(n*2);
			tr2[i*6+5]=(i*2+2)%(n*2);
		}
	}
}
