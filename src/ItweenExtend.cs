/*
 * Returns a path point pushed sideways by hOffset, perpendicular to the path in the horizontal
 * plane.
 */
using UnityEngine;

public static class ItweenExtend 
{
	public static Vector3 PointOnPathHOffest(Vector3[] path, float percent, float hOffset)
	{
		Quaternion rotation = Quaternion.AngleAxis(90, Vector3.up);

		Vector3 pos = iTween.PointOnPath(path, percent.GetRoundFloat(1));
		// The tangent is sampled 0.001 ahead, wrapping past 1 so the path end still gets a
		// direction.
		Vector3 normVec = rotation * (
			iTween.PointOnPath(path, (percent + 0.001f) % 1f) - 
			pos).normalized;

		return pos + normVec * hOffset;
	}
}
