using UnityEngine;

public class HairWind : MonoBehaviour 
{
	private Rigidbody mBody;
	private Vector3 mPrevPlayPos;
	private bool mInit = false;
	
	public float mSideForce = 0.5f;
	public float mUpforce = 1f;

	void FixedUpdate () 
	{					
		if(!mInit)
		{
			mBody = rigidbody;					//Rigid Body Getter
			mPrevPlayPos = Player.Position;		
			mInit = true;
		}
		
		if(Player.OnWall)
		{
			return;
		}
		
		Vector3 windForce = Vector3.right * (float) Player.mLastMove * mSideForce;		// Xpos Directional Wind Pushing
			
		float deltaMove = Player.Position.y - mPrevPlayPos.y;							// move y force using new and old positions
		
		if(deltaMove > 0.01f) 
		{
			windForce += Vector3.down * mUpforce;
		}
		else if (deltaMove < -0.01f) 
		{
			windForce += Vector3.up * mUpforce;
		}
		
		mBody.AddForce(windForce);														// Add Force for calculation of hair
		
		mPrevPlayPos = Player.Position;													// Set old position
	}
}
