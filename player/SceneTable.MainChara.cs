// The start's scene table: the stage's character, map item and tap prefabs, blank.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// シーン配置テーブル: GameMain のキャラ・アイテム・タップ
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// CharaManager with its anim manager (the clip lists, whose clips are art, by anim group and by character)
		/// and its chara parts (collider, face, shadow and a body for each character number: the player's with its
		/// model, face and avatar model and the NPC body it carries, the dog's, the others').
		/// </summary>
		private static GameObject Charas()
		{
			CharaManager manager = Part<CharaManager>( "CharaManager" );
			CharaAnimManager anims = Part<CharaAnimManager>( "CharaAnimManager" );
			CharaAnimList clips = Part<CharaAnimList>( "CharaAnimList" );
			clips.m_AnimList = new List<AnimationClip> { null };
			anims.m_PrefabBase = Parts( clips.gameObject, 6 );
			anims.m_PrefabDanceH = Parts( clips.gameObject, 6 );
			anims.m_PrefabDanceT = Parts( clips.gameObject, 6 );
			anims.m_PrefabNakama = Parts( clips.gameObject, (int)GameDef.MapObjChara.C_NUM );
			anims.m_PrefabCharaAnim = Part<CharaAnim>( "CharaAnim" ).gameObject;
			manager.m_PrefabCharaAnimManager = anims.gameObject;

			CharaParts parts = Part<CharaParts>( "CharaParts" );
			parts.gameObject.AddComponent<BoxCollider>();
			parts.gameObject.AddComponent<CharaFace>();
			parts.m_PrefabShadow = Prefab( "GameMain", "CharaShadow" );
			GameObject model = Prefab( "GameMain", "CharaModel" );
			model.AddComponent<SkinnedMeshRenderer>();
			model.AddComponent<Animation>();
			parts.m_PrefabBodyList = new List<GameObject>( new GameObject[(int)GameDef.MapObjChara.C_NUM] );
			for( GameDef.MapObjChara chara = GameDef.MapObjChara.C_002; chara < GameDef.MapObjChara.C_NUM; chara++ ) {
				parts.m_PrefabBodyList[(int)chara] = Npc( Prefab( "GameMain", "CharaBody" + chara ), chara, model ).gameObject;
			}
			CharaBodyPlayer player = Part<CharaBodyPlayer>( "CharaBodyPlayer" );
			player.m_CharaType = GameDef.MapObjChara.C_001;
			player.m_PrefabModel = model;
			player.m_PrefabModelFace = Prefab( "GameMain", "CharaModelFace" );
			player.m_PrefabAvatarModel = Part<AvatarModel>( "AvatarModel" ).gameObject;
			Npc( player.gameObject, GameDef.MapObjChara.C_001, model );
			parts.m_PrefabBodyList[(int)GameDef.MapObjChara.C_001] = player.gameObject;
			CharaBodyDog dog = Part<CharaBodyDog>( "CharaBodyDog" );
			dog.m_CharaType = GameDef.MapObjChara.C_201;
			dog.m_PrefabModelBody = Prefab( "GameMain", "DogModel" );
			dog.m_PrefabModelBody.AddComponent<Animator>();
			parts.m_PrefabBodyList[(int)GameDef.MapObjChara.C_201] = dog.gameObject;
			manager.m_PrefabCharaParts = parts.gameObject;
			return manager.gameObject;
		}

		/// <summary>
		/// An NPC body of the character on the object, with the model.
		/// </summary>
		private static CharaBodyNpc Npc( GameObject body, GameDef.MapObjChara chara, GameObject model )
		{
			CharaBodyNpc npc = body.AddComponent<CharaBodyNpc>();
			npc.m_CharaType = chara;
			npc.m_PrefabModelBody = model;
			return npc;
		}

		/// <summary>
		/// MapItemManager with its item parts: a renderer and the tween groups of the fall (0), the wait (1) and the
		/// pick-up (2), the models in ITEMTYPE order (gold's three materials, the card models' two hooks), the
		/// shadow, the three effects and the card's atlas.
		/// </summary>
		private static GameObject MapItems()
		{
			MapItemManager manager = Part<MapItemManager>( "MapItemManager" );
			MapItemParts parts = Part<MapItemParts>( "MapItemParts" );
			parts.gameObject.AddComponent<MeshRenderer>();
			parts.gameObject.AddComponent<TweenPlay>();
			for( int group = 0; group < 3; group++ ) {
				parts.gameObject.AddComponent<TweenPosition>().tweenGroup = group;
			}
			GameObject item = Prefab( "GameMain", "MapItemModel" );
			item.AddComponent<MeshRenderer>();
			GameObject card = Prefab( "GameMain", "MapItemCardModel" );
			card.AddComponent<MeshRenderer>();
			Child( card, "ItemHook1" );
			Child( card, "ItemHook2" );
			GameObject gold = Prefab( "GameMain", "MapItemGoldModel" );
			gold.AddComponent<MeshRenderer>();
			gold.AddComponent<MapItemMaterialChange>().materials = new Material[3];
			parts.m_PrefabList = Parts( item, 16 );
			parts.m_PrefabList[12] = gold;
			parts.m_PrefabList[13] = card;
			parts.m_PrefabList[15] = card;
			parts.m_PrefabShadow = item;
			parts.m_PrefabEffectList = Parts( item, 3 );
			parts.m_PrefabAtlus = Prefab( "GameMain", "MapItemAtlas" );
			parts.m_PrefabAtlus.AddComponent<UIAtlas>();
			manager.m_PrefabMapItemParts = parts.gameObject;
			return manager.gameObject;
		}

		/// <summary>
		/// TapManager with its tap parts (the route markers on the ground and in the air) and its tap screen.
		/// </summary>
		private static GameObject Taps()
		{
			TapManager manager = Part<TapManager>( "TapManager" );
			TapParts parts = Part<TapParts>( "TapParts" );
			parts._TapMarker = Marker<TapMarker>( "TapMarker" );
			parts._TapMarkerAir = Marker<TapMarkerAir>( "TapMarkerAir" );
			manager.m_PrefabTapParts = parts.gameObject;
			manager.m_PrefabTapScreen = Part<TapScreen>( "TapScreen" ).gameObject;
			return manager.gameObject;
		}

		private static GameObject Marker<T>( string name ) where T : Component
		{
			T marker = Part<T>( name );
			marker.gameObject.AddComponent<MeshRenderer>();
			marker.gameObject.AddComponent<MeshFilter>();
			return marker.gameObject;
		}
	}
}
