using UnityEngine;

[System.Serializable()]
public class jtakle_chain : MonoBehaviour {


    public jtakle jtkl;

//#################################calculated at runtime
    public Joint jt; //by jt.connectedBody get current bus car of bass 
	public Joint jt_ad; //the additional fixed joint to the bass. keeps chain close to bass 
	public Joint jtcom;

	public Vector2 jb_anc;//connection anchor in bass-space. (needed by accesories)
    public Vector3 c_vel;

//#################################
	public Transform tsprite;
	public Rigidbody trigid;

    public jtakle_chain() {
    }

    public static jtakle_chain create_jc(jtakle jtk, Vector3 pos) {
		GameObject nch=(GameObject)Instantiate( Resources.Load("objs/_takles/jtakle_chain_b") );
        nch.transform.parent = jtk.transform;
	
		//first get the script from created object:    
		jtakle_chain nn=nch.GetComponent(typeof(jtakle_chain)) as jtakle_chain;
		
		//set jtakle_chain for script to be able to find params:
	    nn.jtkl=jtk;

		nn.trigid.transform.position=pos;
		
		//normally it must be false, but can be set to true before recreating vehicle
		nn.trigid.isKinematic = true;
		nn.jb_anc = new Vector2( 0, 0 );
	
		return nn;
	}
 


//	#######################
	public void OnDrawGizmos() {
	
		Gizmos.color = Color.gray;

		if (trigid) {
			Gizmos.DrawWireSphere(trigid.transform.position, 0.17f);
            if (jtkl && jtkl.is_show_vels) {
                // The velocity line is scaled one unit per unit of speed.
                Vector3 v = trigid.velocity;
                Gizmos.color=Color.red;
                Gizmos.DrawLine(trigid.transform.position, trigid.transform.position + v);
            }
		}
	} 

    public ConfigurableJoint make_tjoint(Rigidbody bass) {
        // Only one distance joint is kept per link; a previous one is destroyed before the new one
        // is added and stored in jt.
        if (jt)
            Destroy(jt);
        ConfigurableJoint cj = trigid.gameObject.AddComponent(typeof(ConfigurableJoint)) as ConfigurableJoint;
        jt = cj;
        Vector3 bass_to = bass.transform.position;
        Vector3 self_to = trigid.transform.position;
        cj.anchor = new Vector3(0, 0, 0);
        cj.axis = new Vector3(0, 0, 1);
        cj.xMotion = ConfigurableJointMotion.Limited;
        cj.yMotion = ConfigurableJointMotion.Limited;
        cj.zMotion = ConfigurableJointMotion.Limited;
        cj.angularYMotion = ConfigurableJointMotion.Locked;
        cj.angularZMotion = ConfigurableJointMotion.Locked;
        // The base is moved temporarily to the chain's x and y, keeping its z, so that setting
        // connectedBody auto-configures the connected anchor from that aligned pose; the base is
        // restored afterwards.
        bass.transform.position = new Vector3(self_to.x, self_to.y, bass_to.z);
        cj.connectedBody = bass;
        float ll = jtakle.chain_len;
        SoftJointLimit l = cj.linearLimit;
        // The shared jtakle.chain_len caps how far the link can drift from its anchor on each
        // linear axis.
        l.limit = ll;
        cj.linearLimit = l;

        // Restores the base's original position after the joint has captured its anchor.
        bass.transform.position = bass_to;
        return cj;

    }
    // Hangs this link on the previous one (prev) by a hinge about z at this link's centre; like
    // make_tjoint it keeps one joint per link, in jt.
    public HingeJoint make_hjoint(Rigidbody prev) {
        if (jt)
            Destroy(jt);
        HingeJoint hj = trigid.gameObject.AddComponent(typeof(HingeJoint)) as HingeJoint;
        jt = hj;
        hj.anchor = new Vector3(0, 0, 0);
        hj.axis = new Vector3(0, 0, 1);
        hj.connectedBody = prev;
        return hj;
    }
    public void Main() { }
}
