/*
 * Grows a circular trigger outward on the server, zeroing the hit points of each Block it touches
 * and destroying SpecialBlock objects outright.
 */
using UnityEngine.Networking;
using UnityEngine;

[RequireComponent(typeof(CircleCollider2D))]
public class CircleDestroy : NetworkBehaviour {

	public CircleCollider2D col;
	public float speed = 10;


	// Use this for initialization
	void Start () {
		col = gameObject.GetComponent<CircleCollider2D>(); 
	}

	// Update is called once per frame
	void Update () {
		// The radius grows by speed units per second, for example 10 after one second at the
		// default speed.
		if(isServer && col)
		col.radius += Time.deltaTime * speed;

	}

	void OnTriggerStay2D(Collider2D coll)
	{
		if(coll.gameObject.tag == "Block")
		{

			BlockHitPoints hit = coll.gameObject.GetComponent<BlockHitPoints>();
			if(hit && coll.gameObject)
			{
				hit.CmdSetHp(0);
			}
		}
		if (coll.gameObject.tag == "SpecialBlock" && coll.gameObject) 
		{
			Destroy (coll.gameObject);
		}
	}
}
