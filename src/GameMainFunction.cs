/*
 * Static helpers for atlas cell UVs, recursive layer setting, turning a map direction into a
 * rotation and switching to the tap camera.
 */
using UnityEngine;

public class GameMainFunction 
{
	/// <summary>
	/// Cells count left to right starting from the top row: a 4 by 4 grid with index 5 gives U 1
	/// and V 2, so the corners are (0.25,0.5), (0.5,0.75), (0.5,0.5) and (0.25,0.75).
	/// </summary>
	public static Vector2[] GetTexureDivisionUV( int _DivisiondU , int _DivisionV , int _Index )
	{
		var _IndexU = _Index % _DivisiondU;
		var _IndexV = (_DivisionV - 1 ) - ( _Index / _DivisiondU );

		var _Result = new Vector2[ 4 ];
		_Result[0] = new Vector2( ((float)_IndexU)/((float)_DivisiondU), ((float)_IndexV)/((float)_DivisionV) );
		_Result[1] = new Vector2( ((float)(_IndexU+1))/((float)_DivisiondU), ((float)(_IndexV+1))/((float)_DivisionV) );

		_Result[2] = new Vector2( ((float)(_IndexU+1))/((float)_DivisiondU), ((float)_IndexV)/((float)_DivisionV) );
		_Result[3] = new Vector2( ((float)_IndexU)/((float)_DivisiondU), ((float)(_IndexV+1))/((float)_DivisionV) );
					
		return _Result;
	}

	/// <summary>
	/// Walks the whole hierarchy depth first, starting with the start object itself.
	/// </summary>
	public static void SetLayerRecursively( Transform _TransformStart, int _Layer )
	{
		_TransformStart.gameObject.layer = _Layer;
		
		foreach( Transform _Child in _TransformStart )
		{
			SetLayerRecursively(_Child, _Layer );
		}
	}
	
	public static Quaternion DirToQuaternion( GameDef.MapObjDir _Dir )
	{
		// Each step is 90° about the Y axis, e.g. Left (3) gives 270°.
		return Quaternion.Euler( 0f, ( (int)_Dir) * 90f, 0f );
	}

	/// <summary>
	/// Cuts to the tap camera at the player's position with all blending turned off.
	/// </summary>
	public static void SetTapCamera()
	{
		SingletonMonoBehaviour<GameCameraManager>.Instance.ChangeCamera( GameCameraManager.Type.TapCamera );			
		SingletonMonoBehaviour<GameCameraManager>.Instance.SetFocus( GameMainData.Instance.GetCharaManager().FindPlayer().GetPos() );
		SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpPos( false );
		SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpRot(false);
		SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpOrtho(false);
	}
}
