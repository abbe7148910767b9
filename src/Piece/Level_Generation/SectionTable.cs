/*
 * Places randomly chosen pieces end to end from start, each parented under GenerationTable.Root
 * and widening the global Y range, until their summed travel exceeds minLength, then returns where
 * the next section begins.
 */
using UnityEngine;

public class SectionTable : MonoBehaviour
{
	public static Vector3 Generate(Vector3 start, float minLength)
	{
		float length = 0.0f;

		while(true)
		{
			Piece nextPiece = FindPiece();
			((GameObject)Instantiate(nextPiece.gameObject, start, Quaternion.identity)).transform.parent = GenerationTable.Root;
			start += nextPiece.PositionChange;

			if(start.y < GlobalAccess.LowestY)
			{
				GlobalAccess.LowestY = start.y;
			}
			if(start.y > GlobalAccess.HighestY)
			{
				GlobalAccess.HighestY = start.y;
			}

			// Travel is |x| + |y|, so (3, -2) adds 5; at least one piece is always placed.
			length += (Mathf.Abs(nextPiece.mPositionChange.x) + Mathf.Abs(nextPiece.mPositionChange.y));

			if(length > minLength)
			{
				break;
			}
		}

		return start;
	}

	private static Piece FindPiece()
	{
		return PieceCollection.GetPiece(CollectionTable.GetIndex(GenerationTable.GetSeedInt()));
	}
}
