using UnityEngine;

/// <summary>
/// Transform拡張
/// </summary>
public static class TransformExtension
{
	/// <summary>
	/// ワールド座標のZだけを加算する
	/// </summary>
	public static void AddPositionZ( this Transform transform, float z )
	{
		Vector3 pos = transform.position;
		pos.z += z;
		transform.position = pos;
	}
}
