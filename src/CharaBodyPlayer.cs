/*
 * Builds the player body from a base model, a face clone and nine avatar models: main, right
 * accessory and left accessory for each of three parts. Each hook acts on the body and then
 * forwards the same action (visibility, scale reset, clip play, dance setup) to the avatar models.
 * The Y rotation is m_RotY plus an auto angle that advances every update. When no CharaAnim is
 * set, animation falls back to a looping "Wait" clip taken from m_DefaultAnimClip.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaBodyPlayer : CharaBodyBase
{
	public GameObject m_PrefabModel;
	public GameObject m_PrefabModelFace;
	public GameObject m_PrefabAvatarModel;

	[SerializeField]
	private GameObject m_gmObjFace;

	[SerializeField]
	private List<AvatarModel> m_AvatarModelList;

	[SerializeField]
	private float  m_RotY;
	[SerializeField]
	private float  m_AutoRotY;
	[SerializeField]
	private float  m_AutoRotYSpeed;
	[SerializeField]
	private bool  m_Show;

	/// <summary>
	/// The fallback clip is registered and played under this name whenever m_CharaAnim is null.
	/// </summary>
	private static readonly string s_DefaultAnimClip = "Wait";

	public override void onAwake()
	{
	}

	public override void onRelease()
	{
		DebugCommon.LogWarning("CharaBodyPlayer.onRelease()");

		// Each model is released before its GameObject is destroyed. The list is nulled
		// afterwards, so hooks that loop over it must not be called after release.
		foreach (AvatarModel avatarModel in m_AvatarModelList) {
			if (avatarModel == null) {
				continue;
			}
			avatarModel.Release();

			GameObject gmObj = avatarModel.gameObject;
			Object.Destroy(gmObj);
		}
		m_AvatarModelList = null;

		if (m_gmObjFace != null) {
			Object.Destroy(m_gmObjFace);
		}
		m_gmObjFace = null;
	}

	public override void onUpdate ()
	{
		// The angle advances only while it is non-zero. SetAutoRotate sets it to 180, so speed 2
		// gives 182, 184 and so on.
		if (m_AutoRotY != 0.0f) {
			m_AutoRotY += m_AutoRotYSpeed;
		}
		// The whole object turns on Y by the direction from onSetVisiblePosDir plus the auto
		// angle, e.g. 90 + 180 = 270 degrees.
		Quaternion rot = Quaternion.Euler (0f, m_RotY + m_AutoRotY, 0f);
		this.transform.rotation = rot;
	}

	public override void onLateUpdate ()
	{
		foreach (AvatarModel avatarModel in m_AvatarModelList) {
			// Each avatar model is handed the body's Animation every late update, so it follows
			// the body's animation state.
			avatarModel.CopyAnimState(m_Animation);

			if (avatarModel.gmObj != null) {
				// Paths come from the model object's name, e.g. a name X gives "X/Tops". Adding
				// stops once m_TexObjList holds three entries.
				if (m_TexObjList.Count < 3) {
					if (avatarModel.AvatarModelType == AvatarDef.AvatarModelType.MAIN && avatarModel.AvatarPart == AvatarDef.AvatarPart.AVT_P_002) {
						AddTexObjList(avatarModel.gmObj.name + "/Tops");
					}
					if (avatarModel.AvatarModelType == AvatarDef.AvatarModelType.MAIN && avatarModel.AvatarPart == AvatarDef.AvatarPart.AVT_P_003) {
						AddTexObjList(avatarModel.gmObj.name + "/Bottoms");
					}
				}
			}
		}

	}

	public override void onSetting()
	{
		CreateBody(m_PrefabModel, 1);
		// Node 2 parents the face and the part 001 main model. Nodes 5 and 4 take the right and
		// left accessories.
		m_gmObjFace = PrefabController.CloneAsChildren(m_PrefabModelFace, m_NodeList[2], PrefabController.CloneMode.FollowParent);
		m_gmObjFace.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		Vector3 scaleAdj = new Vector3(1.0f, 1.0f, 1.0f);
		
		CreateAvatarModel(AvatarDef.AvatarPart.AVT_P_001, AvatarDef.AvatarModelType.MAIN, m_NodeList[2], scaleAdj);
		CreateAvatarModel(AvatarDef.AvatarPart.AVT_P_001, AvatarDef.AvatarModelType.ACCR, m_NodeList[5], scaleAdj);
		CreateAvatarModel(AvatarDef.AvatarPart.AVT_P_001, AvatarDef.AvatarModelType.ACCL, m_NodeList[4], scaleAdj);

		// Main models for parts 002 and 003 hang from this object instead of a node and use the
		// base ScaleAdj instead of unit scale.
		CreateAvatarModel(AvatarDef.AvatarPart.AVT_P_002, AvatarDef.AvatarModelType.MAIN, transform, ScaleAdj);
		CreateAvatarModel(AvatarDef.AvatarPart.AVT_P_002, AvatarDef.AvatarModelType.ACCR, m_NodeList[5], scaleAdj);
		CreateAvatarModel(AvatarDef.AvatarPart.AVT_P_002, AvatarDef.AvatarModelType.ACCL, m_NodeList[4], scaleAdj);

		CreateAvatarModel(AvatarDef.AvatarPart.AVT_P_003, AvatarDef.AvatarModelType.MAIN, transform, ScaleAdj);
		CreateAvatarModel(AvatarDef.AvatarPart.AVT_P_003, AvatarDef.AvatarModelType.ACCR, m_NodeList[5], scaleAdj);
		CreateAvatarModel(AvatarDef.AvatarPart.AVT_P_003, AvatarDef.AvatarModelType.ACCL, m_NodeList[4], scaleAdj);

		m_Show = true;
	}

	private void CreateAvatarModel(
		AvatarDef.AvatarPart  Part,
		AvatarDef.AvatarModelType ModelType,
		Transform             Parent,
		Vector3               LocalScale
	) {
		// Each model is cloned under this object, then moved to Parent. The callback is registered
		// so that clips are set up once the model reports it is ready.
		GameObject body = PrefabController.CloneAsChildren(m_PrefabAvatarModel, transform, PrefabController.CloneMode.FollowParent);
		AvatarModel avatarModel = body.GetComponent<AvatarModel>() as AvatarModel;

		avatarModel.Init(Part, ModelType);
		avatarModel.SetOnSetupDone(new AvatarModel.OnSetupDone(OnAvatarModelSetupDone));
		avatarModel.SetParent(Parent);
		avatarModel.SetLocalScale(LocalScale);

		// The list is never allocated in this class, so it must already exist here.
		m_AvatarModelList.Add(avatarModel);
	}

	public override void onSetup()
	{
		m_Animation = m_gmObj.GetComponent<Animation>();

		// Without CharaAnim, only the fallback clip is set up. With it, the clips are registered
		// and WAIT is forced, so the first play happens even if WAIT is already the current
		// motion.
		if (m_CharaAnim == null) {
			SetupDefaultAnim(m_Animation);
			return;
		}
		m_CharaAnim.SetupAnim(m_Animation);
		onChangeMotion (CharaAnim.Motion.WAIT, true, CharaAnim.Motion.NONE);
	}

	public override void onSetupDance ()
	{
		if (m_CharaAnim == null) {
			return;
		}
		m_CharaAnim.SetupDanceAnim(m_Animation);

		// Avatar models that have an Animation get the dance clips too, so they can play the same
		// clip names as the body.
		foreach (AvatarModel avatarModel in m_AvatarModelList) {
			if (avatarModel.GetAnimation() != null) {
				m_CharaAnim.SetupDanceAnim(avatarModel.GetAnimation());
			}
		}
	}
	
	public override void onSetVisiblePosDir(
		bool _Visible,
		Vector3 _Pos,
		float _DirDegree
	) {
		m_RotY = _DirDegree;
		// The transform change goes to this object rather than m_gmObj. onUpdate also overwrites
		// this object's rotation every frame.
		ApplyGameObject (this.gameObject, _Visible, _Pos, m_RotY + m_AutoRotY);

		foreach (AvatarModel avatarModel in m_AvatarModelList) {
			avatarModel.SetVisible(_Visible);
		}
	}

	public override void onResetScale ()
	{
		ApplyScaleReset (m_gmObj);

		foreach (AvatarModel avatarModel in m_AvatarModelList) {
			avatarModel.ScaleReset();
		}
	}

	public override void onSetShow(bool flag)
	{
		// Deactivating m_gmObj is paired with explicit visibility calls on the avatar models.
		// Motion resumes only on a change from hidden to shown.
		if(flag) {
			if(!m_Show) {
				m_gmObj.SetActive(true);
				foreach (AvatarModel avatarModel in m_AvatarModelList) {
					avatarModel.SetVisible(true);
				}

				ResumeMotion();
			}
		}
		else {
			if(m_Show) {
				m_gmObj.SetActive(false);
				foreach (AvatarModel avatarModel in m_AvatarModelList) {
					avatarModel.SetVisible(false);
				}
			}
		}
		
		m_Show = flag;
	}

	public override void onSetEnableEquip(bool flag)
	{
		foreach (AvatarModel avatarModel in m_AvatarModelList) {
			// Only accessory models are toggled. Main models stay as they are.
			switch( avatarModel.GetAvatarModelType() ) {
			case AvatarDef.AvatarModelType.ACCR:
			case AvatarDef.AvatarModelType.ACCL :
				avatarModel.SetEnable(flag);
				avatarModel.SetVisible(flag);
				break;
			}
		}
	}
	
	public override void AnimPlay(CharaAnim.Motion _Motion, CharaAnim.Motion _NextMotion)
	{
		if (m_CharaAnim == null) {
			if (m_Animation != null) {
				m_Animation.Play( s_DefaultAnimClip );
			}
			foreach (AvatarModel avatarModel in m_AvatarModelList) {
				avatarModel.AnimPlay(s_DefaultAnimClip);
			}
			return;
		}
		
		string AnimClipName     = null;
		string NextAnimClipName = null;
		
		// A motion missing from m_DicMotion leaves the current clip playing. The next motion is
		// queued only when it is not NONE and is mapped, e.g. FLYSTART with next FLYLOOP plays the
		// first clip and queues the second.
		if (m_CharaAnim.m_DicMotion.ContainsKey(_Motion)) {
			AnimClipName = m_CharaAnim.m_DicMotion[_Motion].m_ClipName;
		}
		
		if (_NextMotion != CharaAnim.Motion.NONE
		    && m_CharaAnim.m_DicMotion.ContainsKey(_NextMotion)
		    ) {
			NextAnimClipName = m_CharaAnim.m_DicMotion[_NextMotion].m_ClipName;
		}
		
		if (AnimClipName != null) {
			if (m_Animation != null) {
				m_Animation.Play(AnimClipName);
			}
			
			foreach (AvatarModel avatarModel in m_AvatarModelList) {
				avatarModel.AnimPlay(AnimClipName);
			}
		}
		
		if (NextAnimClipName != null) {
			if (m_Animation != null) {
				m_Animation.PlayQueued(NextAnimClipName);
			}
			
			foreach (AvatarModel avatarModel in m_AvatarModelList) {
				avatarModel.AnimPlayQueued(NextAnimClipName);
			}
		}
	}

	public override void SetAvatarId(
		AvatarDef.AvatarPart  AvatarPart,
		int                   AvatarId
	) {
		// This reaches all three model types of the given part.
		foreach (AvatarModel avatarModel in m_AvatarModelList) {
			if (avatarModel.GetAvatarPart() == AvatarPart) {
				avatarModel.SetAvatarId(AvatarId);
			}
		}
	}

	private void OnAvatarModelSetupDone(AvatarModel me) {
		DebugCommon.Log("AvatarModel done setup.");
		
		Animation animation = me.GetAnimation();
		if (animation == null) {
			return;
		}

		// Part 001 models get no clip setup or placement here.
		if (me.GetAvatarPart() == AvatarDef.AvatarPart.AVT_P_001) {
			return;
		}


		if (m_CharaAnim == null) {
			SetupDefaultAnim(animation);

			me.SetPosition(m_gmObj.transform.position);
			me.SetRotation(m_gmObj.transform.rotation);
			return;
		}
		m_CharaAnim.SetupAnim(animation);
		
		// A model that becomes ready late starts the body's current clip and snaps to the body's
		// position and rotation. If the current motion has no clip, the model is neither played
		// nor moved.
		if (m_CharaAnim.m_DicMotion.ContainsKey(m_CurrentMotion)) {
			string AnimClipName = m_CharaAnim.m_DicMotion[m_CurrentMotion].m_ClipName;
			
			me.AnimPlay(AnimClipName);

			me.SetPosition(m_gmObj.transform.position);
			me.SetRotation(m_gmObj.transform.rotation);
		}
	}

	public override void SetAutoRotate (float speed)
	{
		// Both methods set the angle to 180 rather than zero, because onUpdate advances only a
		// non-zero angle.
		m_AutoRotY = 180f;
		m_AutoRotYSpeed = speed;
	}

	public override void ResetAutoRotate ()
	{
		m_AutoRotY = 180f;
		m_AutoRotYSpeed = 0f;
	}

	private void SetupDefaultAnim(Animation _Animation)
	{
		// The base default clip is added under "Wait", loops at normal speed and starts at once.
		_Animation.AddClip(m_DefaultAnimClip, s_DefaultAnimClip);
		_Animation[s_DefaultAnimClip].speed = 1.0f;
		_Animation[s_DefaultAnimClip].wrapMode = WrapMode.Loop;
		_Animation.Play(s_DefaultAnimClip);
	}
}
