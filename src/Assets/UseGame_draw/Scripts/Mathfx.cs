/*
 * Static geometry helpers: projection of a point onto a line in 3D and 2D, a variant clamped to
 * the segment, and a distance falloff curve.
 */
using UnityEngine;

public class Mathfx {

	public static Vector3 NearestPoint (Vector3 lineStart, Vector3 lineEnd, Vector3 point) {
		Vector3 lineDirection = Vector3.Normalize(lineEnd-lineStart);
		// lineDirection has unit length, so the divisor is 1 and closestPoint is the signed
		// distance along the line from lineStart.
		float closestPoint = Vector3.Dot((point-lineStart), lineDirection) / Vector3.Dot(lineDirection, lineDirection);
		return lineStart+(closestPoint*lineDirection);
	}
	
	public static Vector2 NearestPoint (Vector2 lineStart, Vector2 lineEnd, Vector2 point) {
		Vector2 lineDirection = Normalize(lineEnd-lineStart);
		float closestPoint = Vector2.Dot((point-lineStart), lineDirection) / Vector2.Dot(lineDirection, lineDirection);
		return lineStart+(closestPoint*lineDirection);
	}

	public static Vector3 NearestPointStrict (Vector3 lineStart, Vector3 lineEnd, Vector3 point) {
		Vector3 fullDirection = lineEnd-lineStart;
		Vector3 lineDirection = Vector3.Normalize(fullDirection);
		float closestPoint = Vector3.Dot((point-lineStart), lineDirection) / Vector3.Dot(lineDirection, lineDirection);
		// Clamping to [0, length] keeps the result on the segment: start (0,0,0), end (4,0,0) and
		// point (6,3,0) give 6, clamped to 4, so the result is (4,0,0) rather than (6,0,0).
		return lineStart+(Mathf.Clamp(closestPoint, 0.0f, Vector3.Magnitude(fullDirection))*lineDirection);
	}
	
	public static Vector2 NearestPointStrict (Vector2 lineStart, Vector2 lineEnd, Vector2 point) {
		Vector2 fullDirection = lineEnd-lineStart;
		Vector2 lineDirection = Normalize(fullDirection);
		float closestPoint = Vector2.Dot((point-lineStart), lineDirection) / Vector2.Dot(lineDirection, lineDirection);
		return lineStart+(Mathf.Clamp(closestPoint, 0.0f, fullDirection.magnitude)*lineDirection);
	}
	
	public static Vector2 Normalize(Vector2 p) {
		float mag = p.magnitude;
		return p / mag;
	}
	
	public static float GaussFalloff (float distance, float inRadius) {
		// Computes 360 raised to -((d/r)^2.5 + 0.01): about 0.94 at distance 0, about 0.0026 when
		// distance equals inRadius, and nearer 0 beyond that.
		return Mathf.Clamp01(Mathf.Pow(360, -Mathf.Pow(distance/inRadius, 2.5f)-0.01f));
	}
}
