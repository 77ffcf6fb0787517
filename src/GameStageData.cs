/*
 * Holds the current stage's settings in a lazily created singleton, which GameMapData reads for
 * the MapCode of the loaded map.
 */
using UnityEngine;

//
// いろんなゲームステージ設定
//

public class GameStageData {
	//	module static.

	static private GameStageData instance = null;

	//	module property.

	static public GameStageData Instance {
		get {
			// Unlike GameMapData, creation here does not call Init, so MapCode stays null until
			// Init runs.
			if (instance == null) {
				instance = new GameStageData ();
			}
			return instance;
		}
	}

	public void Init() {
		// Defaults to map_001 on a 30 × 28 cell grid.
		MapCode = "map_001";
		AreaID = 0;
		StageID = 0;
		MapCellWidth = 30;
		MapCellHeight = 28;
	}

	public void Release() {
		// Clears only the static reference; the next Instance access builds a new object with none
		// of the old values.
		if (instance != null) {
			instance = null;
		}
	}

	//
	// maps.csv
	//

	public	string	MapCode{
		get;
		set;
	}

	public int	AreaID{
		get;
		set;
	}

	public int	StageID{
		get;
		set;
	}

	public int	StageLevel{
		get;
		set;
	}

	public int	MapCellWidth{
		get;
		set;
	}

	public int	MapCellHeight{
		get;
		set;
	}

	public int	MapCellMax{
		get{
			// Returns the larger side, so the defaults give 30.
			if( MapCellWidth >= MapCellHeight )	return MapCellWidth;
			return MapCellHeight;
		}
	}

	public bool	IsSunset{
		get;
		set;
	}

	public GameDef.SkyDome	SkyDomeKind{
		get;
		set;
	}

	public bool	IsEvent{
		get;
		set;
	}

	public GameDef.MapBG	MapBGKind{
		get;
		set;
	}

	public GameDef.MapGD	MapGDKind{
		get;
		set;
	}
	
	public GameDef.MapBD	MapEncKind{
		get;
		set;
	}

	public GameDef.GameRuleType	GameRule{
		get;
		set;
	}

	public int				FriendSelect{
		get;
		set;
	}

	public bool				IsSSEXP{
		get;
		set;
	}
};
