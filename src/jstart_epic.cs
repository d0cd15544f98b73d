/*
 * Plays a short particle burst around a body. create parents a new object under the level's
 * ambient object, attaches this component and calls init, which places the sprites at random
 * angles and radii with zero alpha. Update advances tm while trintakle.w is available and started,
 * otherwise the burst pauses. It fades each sprite in until tm0a and out afterwards, pulls it
 * inward, swirls and spins it, and destroys the object once tm passes tm0.
 */
using UnityEngine;
using System;

[Serializable]
public class jstart_epic : MonoBehaviour
{
public jujube_body jbody;
public atlas[] parts;
public float[] pdist;
public float[] pang;
public float[] pangv;
public float[] pdist1;
public float[] pspin;

public int pcnt;

public float tm;
[NonSerialized] public static float tm0=1.7f; 
[NonSerialized] public static float tm0a=1.5f; 

public static jstart_epic create(jujube_body _jb)
{
GameObject O=new GameObject();
O.name="jujube epic start";
O.transform.parent=entity.amb_onlevel.transform;

jstart_epic J=(jstart_epic)O.AddComponent(typeof(jstart_epic));
J.jbody=_jb;

J.init();

return J;
}

public virtual void init()
{
Vector2 P=jbody.transform.position;
transform.position=new Vector3(P.x,P.y,-5);

int i,n;

// Random.value can reach 1, so the count runs from 15 to 22.
pcnt=(int)(15+7*UnityEngine.Random.value);;
parts=new atlas[pcnt];
pdist=new float[pcnt];
pang=new float[pcnt];
pangv=new float[pcnt];
pdist1=new float[pcnt];
pspin=new float[pcnt];

n=pcnt;
for (i=0;i<n;i++)
 {
  if (i==0)
    {
    // Only the first sprite loads the texture and frame grid; the others copy it.
    parts[0]=atlas.create(transform,new Vector3(0,0,0),texpack.tex4name("parts"),1);
    parts[0].make_atlasset(0,new Vector2(0,85),new Vector2(85,85),new Vector2(3,3),new Vector2(42,42));
    }
  else parts[i]=atlas.copy_from(parts[0]);
  
 // Start radius 6 to 16, later pulled down to pdist1 (0.2 to 1.0).
 pdist[i]=6+UnityEngine.Random.value*10;
 pang[i]=UnityEngine.Random.value*Mathf.PI*2;
 pangv[i]=(1-UnityEngine.Random.value*2)*10f;
 pdist1[i]=0.2f+UnityEngine.Random.value*0.8f;
 pspin[i]=(1-UnityEngine.Random.value*2)*700;
 
 parts[i].transform.localPosition=new Vector3(Mathf.Cos(pang[i])*pdist[i],Mathf.Sin(pang[i])*pdist[i],-0.1f);  
 parts[i].transform.eulerAngles=new Vector3(0,0,UnityEngine.Random.value*360);
 

parts[i].SetCadr((int)(UnityEngine.Random.value*9));
parts[i].SetScale(0.3f+UnityEngine.Random.value*0.4f);
parts[i].SetAlpha(0);

 }
}

public virtual void Update()
{
if (!trintakle.w.is_available||!trintakle.w.is_started) return;

int i,n;

float dt=Time.deltaTime;

tm+=dt;

 
n=pcnt;
for (i=0;i<n;i++)
 {
 atlas P=parts[i];
 
   
 //alpha
 float a=P.arenderer.material.color.a;
 if (tm<tm0a && a<1)
   {
   a+=dt*(0.6f+UnityEngine.Random.value*0.4f); if (a>1) a=1;
   P.SetAlpha(a);
   }
 else if (tm>tm0a && a>0)
     {
     a-=dt*(0.5f+UnityEngine.Random.value*1.0f); if (a<0) a=0;
     P.SetAlpha(a);
     }
 
 //dist
 if (pdist[i]>pdist1[i])
    {
    // Inward speed grows with tm, so sprites accelerate toward their final radius.
    pdist[i]-=dt*(3.1f+tm*10.1f+UnityEngine.Random.value*0.7f);    
    if (pdist[i]<pdist1[i]) pdist[i]=pdist1[i];
    }
     
 //ang
 float dt1=tm/tm0;
 float dt1a=0.82f;
 
 // Swirl factor rises quadratically to 1 at 82% of tm0, then falls linearly to 0 at tm0; e.g.
 // tm=0.697 gives 0.41, then 0.5, squared 0.25, times 0.05 = 0.0125.
 if (dt1>=dt1a) dt1=(1-dt1)/(1-dt1a);
 else 
    {
    dt1/=dt1a;
    dt1*=dt1;
    }
 dt1*=0.05f;
 
 pang[i]+=pangv[i]*dt1;
 
 
 //absol pos
 P.transform.localPosition=new Vector3(Mathf.Cos(pang[i])*pdist[i],Mathf.Sin(pang[i])*pdist[i],-0.1f);  

 //spin
 float aa=P.transform.eulerAngles.z+pspin[i]*dt;
 P.transform.eulerAngles=new Vector3(0,0,aa);
 
 } 
 
//termo 
if (tm>tm0) Destroy(gameObject);
}
}
