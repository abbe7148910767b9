/*
 * Picks a random description text for a manufacturer and puts the object's name into it. Each
 * manufacturer has its own array of templates set on the component. Get chooses one template at
 * random and replaces every "<model>" in it with objName. It falls back to a fixed built-in text
 * when that array is null or empty, or when the manufacturer has no case.
 */
using UnityEngine;

public class Descriptions : MonoBehaviour {

	public string[] mDrauger;
	public string[] mRengric;
	public string[] mMaqwuian;
	public string[] mOrbus;
	public string[] mGalagic;

	public string Get( Manufacturers manu, string objName ) {
		switch( manu ) {
			case Manufacturers.Drauger:
				if( mDrauger != null && mDrauger.Length > 0 ) {
					// Random.Range with int arguments never returns the upper bound, so a Length
					// of 3 gives index 0, 1 or 2.
					return mDrauger[ Random.Range( 0, mDrauger.Length ) ].Replace( "<model>", objName );
				}
				break;
			case Manufacturers.Rengric:
				if( mRengric != null && mRengric.Length > 0 ) {
					return mRengric[ Random.Range( 0, mRengric.Length ) ].Replace( "<model>", objName );
				}
				break;
			case Manufacturers.Maqwuian:
				if( mMaqwuian != null && mMaqwuian.Length > 0 ) {
					return mMaqwuian[ Random.Range( 0, mMaqwuian.Length ) ].Replace( "<model>", objName );
				}
				break;
			case Manufacturers.Orbus:
				if( mOrbus != null && mOrbus.Length > 0 ) {
					return mOrbus[ Random.Range( 0, mOrbus.Length ) ].Replace( "<model>", objName );
				}
				break;
			case Manufacturers.Galagic:
				if( mGalagic != null && mGalagic.Length > 0 ) {
					return mGalagic[ Random.Range( 0, mGalagic.Length ) ].Replace( "<model>", objName );
				}
				break;
		}
		return "Help! I'm trapped in a weapon factory! Send rescue! The message on this <model> is my only hope!".Replace( "<model>", objName );
	}
}
