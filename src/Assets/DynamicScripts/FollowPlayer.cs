using UnityEngine;
using System;

public class FollowPlayer : MonoBehaviour {
	
	public float mForce;
	
	Rigidbody mBody;
	
	Transform mTransform;
	
	void Awake () {
		mTransform = transform;
		mBody = rigidbody;
	}
	
	//Every frame, apply a gravity towards the player:
	void FixedUpdate () {
		
		if(Player.Dead) return;
		Vector2 dir = Player.Position - mTransform.position;
		dir.Normalize();
		mBody.AddForce(dir*mForce);
	}
}
