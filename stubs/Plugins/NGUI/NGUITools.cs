// Stand-in for the NGUI plug-in: NGUITools.AddChild instantiates a prefab under a parent.
using UnityEngine;

/// <summary>
/// Helpers the screens call.
/// </summary>
public static class NGUITools
{
	/// <summary>
	/// A copy of the prefab as a child of the parent, on the parent's layer, at the parent's origin
	/// with no rotation and unit scale.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}
