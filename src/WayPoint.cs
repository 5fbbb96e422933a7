/*
 * A movement-graph node with up to four neighbours; GetWayPoint maps 1–4 to right, left, top and
 * bottom, and any other value to null.
 */
using UnityEngine;

public class WayPoint : MonoBehaviour 
{
	public Transform right;
	public Transform left;
	public Transform top;
	public Transform bottom;

	public Transform GetWayPoint(int i)
	{
		Transform t = null;

		if(i == 1)
			t = right;
		else if (i == 2)
			t = left;
		else if (i == 3)
			t = top;
		else if (i == 4)
			t = bottom;
			
		return t;
	}
}
