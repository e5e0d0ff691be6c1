using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;

using OBTARIX;

public class UISkillBar : UIContainerBase
{
	/************************************************************************/
	/* Constants                                                            */
	/************************************************************************/

	protected	const	int		_MaxSlotCount		= 5;

	protected	const	int		_MaxPetSlotCount	= 2;

	protected	static	readonly	int		_KnockBackTriangleCount	= 32;

	/************************************************************************/
	/* Var                                                                  */
	/************************************************************************/
#region VAR

	protected	Transform	_lowerRightContainer;

	/// <summary>
	/// 공격 버튼
	/// </summary>
	protected	AttackSlot	_attack;

	/// <summary>
	/// 스킬 버튼
	/// </summary>
	protected	SkillSlot[]	_skills;

	/// <summary>
	/// 펫 버튼
	/// </summary>
	public		PetSlot[]	_pet	{ get; protected set; }

#endregion

	/************************************************************************/
	/* Static Functions                                                     */
	/************************************************************************/
#region STATIC_FUNCTIONS

	/// <summary>
	/// 이 객체나 다른 객체가 생성될 때 기본적으로 사용하는 프리팹의
	/// 이름을 반환한다.
	/// </summary>
	/// <returns>기본 리소스의 경로가 포함된 프리팹 이름.</returns>
	public static string GetDefaultName()
	{
		return "UISkillBar";
	}
	
	/// <summary>
	/// 객체를 생성한다.
	/// </summary>
	/// <returns>생성된 객체.</returns>
	public static UISkillBar Create()
	{
		// Setup runs right after creation because it relies on the children that SetChild has
		// already looked up.
		UISkillBar uiSkillBar = Create<UISkillBar>(GetDefaultName(), 351176);
		uiSkillBar.Setup();
		return uiSkillBar;
	}

#endregion


	/// <summary>
	/// 백버튼 캐치 Activated 설정 함수
	/// </summary>
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}


	/// <summary>
	/// 아이콘 타격 액션
	/// </summary>
	/// <param name="target">타겟</param>
	/// <param name="scale">사이즈</param>
	private void PlaySlotAction(Transform target, float scale = 1.05f)
	{
		// Any running scale tween on the target is stopped and the scale restored first, so
		// repeated taps do not stack scales. One yoyo loop pair grows to the given scale and back,
		// about 0.14 s in total.
		HOTween.Kill(target);
		target.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		HOTween.To(target, 0.07f, new TweenParms()
			.Prop("localScale", new PlugVector3(new Vector3(scale, scale, 1.0f)))
			.Loops(2, LoopType.Yoyo)
			);
	}


	/// <summary>
	/// Runs every frame. Skill slots with code 0 or less are empty and skipped, pet slots without
	/// an equipped pet are skipped, and then the stun gauge advances.
	/// </summary>
	private void Update()
	{
		if (null != _skills &&
			0 < _skills.Length)
		{
			for (int i = 0; i < _skills.Length; ++i)
			{
				if (0 < _skills[i]._skillCode)
				{
					_skills[i].RefreshSkillAble();
				}
			}
		}

        if (null != _pet &&
			0 < _pet.Length)
		{
			for (int i = 0; i < _pet.Length; ++i)
			{
				if (true == _pet[i]._isEquipedPet)
				{
					_pet[i].SetPetGauge();
				}
			}
		}

		UpdateKnockBack();
	}

	/// <summary>
	/// 차일드 초기화 함수
	/// </summary>
	protected override void SetChild()
	{
		base.SetChild();

		// Every slot is looked up under this container. When it is missing, all slot fields stay
		// null, and Setup, GetSkillSlot and the colour or highlight lookups will then fail.
		_lowerRightContainer = transform.FindChild("_lowerRightContainer");

		if(null != _lowerRightContainer)
		{
			// 공격 버튼
			_attack = new AttackSlot(_lowerRightContainer, "Slot_Attack");

			// 스킬 슬롯
            StringBuilder skillSlotName = new StringBuilder();
            // Skill slots are named Slot_0 through Slot_4 in the prefab. SetSkillSlot addresses
            // them as one through five and maps them to index minus one.
            _skills = new SkillSlot[_MaxSlotCount];
			for (int i = 0; i < _skills.Length; ++i)
			{
				skillSlotName.Length = 0; // clear
				// 이름 설정
				skillSlotName.AppendFormat("Slot_{0}", i);

				// 스킬 슬롯
				_skills[i] = new SkillSlot(_lowerRightContainer, skillSlotName.ToString());
			}

			// 펫 슬롯
            StringBuilder petSlotName = new StringBuilder();
            // Pet slots are named Slot_Pet0 and Slot_Pet1, and the array index also serves as the
            // PetManager slot index.
            _pet = new PetSlot[_MaxPetSlotCount];
			for (int i = 0; i < _pet.Length; ++i)
			{
				petSlotName.Length = 0; // clear
				// 이름 설정
				petSlotName.AppendFormat("Slot_Pet{0}", i);

				// 펫 슬롯
				_pet[i] = new PetSlot(_lowerRightContainer, petSlotName.ToString());
			}
		}
	}

	/// <summary>
	/// 초기화 -_-;
	/// </summary>
	public void Setup()
	{
		// 앵커 설정
		SetAnchorPosition(_lowerRightContainer, UIConstants.Anchor.Lower_Right);

		// 공격 버튼
		_attack.Setup();

		// 스킬 슬롯
		if (null != _skills &&
			0 < _skills.Length)
		{
			for (int i = 0; i < _skills.Length; ++i)
			{
				// A code of -1 puts every skill slot into its locked, empty look until
				// SetSkillSlot assigns a real skill.
				_skills[i].Setup(this, -1);
			}
		}

		// 펫 슬롯
		if (null != _pet &&
			0 < _pet.Length)
		{
			for (int i = 0; i < _pet.Length; ++i)
			{
				_pet[i].Setup(i, this);
			}
		}
	}

	/// <summary>
	/// 스킬 슬롯을 찾아서 반환
	/// </summary>
	/// <param name="skillCode">스킬 코드</param>
	public SkillSlot GetSkillSlot(int skillCode)
	{
		for(int i = 0; i < _skills.Length; ++i)
		{
			// Returns the first slot with a matching code. Searching with a code of 0 or below can
			// match an empty slot.
			if(_skills[i]._skillCode == skillCode)
			{
				return _skills[i];
			}
		}

		return null;
	}

	/// <summary>
	/// 스킬 슬롯을 설정한다.
	/// </summary>
	/// <param name="skillCode">스킬 코드</param>
	public void SetSkillSlot(int slotIndex, int skillCode)
	{
        // 슬롯 선택
		if (0 < slotIndex)
		{
			if (null != _skills &&
				(slotIndex - 1) < _skills.Length &&
				null != _skills[slotIndex - 1])
			{
				_skills[slotIndex - 1].Setup(this, skillCode);
			}
		}
		else
		{
			if (null != _attack)
			{
				_attack.Setup(skillCode);
			}
		}
	}

	/// <summary>
	/// 스킬 아이콘 활성화
	/// </summary>
	/// <param name="skillCode">스킬 코드</param>
	/// <param name="iconColor">스킬 아이콘의 컬러.</param>
	public void SetSkillColor(int skillCode, Color iconColor)
	{
		for(int i = 0; i < _skills.Length; ++i)
		{
			if(_skills[i]._skillCode == skillCode)
			{
				_skills[i].InvalidateColor(iconColor);
				break;
			}
		}
	}

	/// <summary>
	/// 스킬 하이라이트
	/// </summary>
	/// <param name="skillCode">스킬 코드</param>
	/// <param name="isHighlight">isHighlight</param>
	public void SetHighlight(int skillCode, bool isHighlight)
	{
		for (int i = 0; i < _skills.Length; ++i)
		{
			if (_skills[i]._skillCode == skillCode)
			{
				_skills[i].SetHighlight(isHighlight);
				break;
			}
		}
	}

	/// <summary>
	/// 장착 이펙트
	/// </summary>
	/// <param name="equipIndex">슬롯 인덱스</param>
	public void PlayEquipEffect(int equipIndex)
	{
		// equipIndex is one-based, matching SetSkillSlot. Zero or an index above the slot count
		// throws.
		_skills[equipIndex-1].PlayEquipEffect();
	}

	/// <summary>
	/// 소환 게이지 보이기
	/// </summary>
	/// <param name="isVisible"></param>
	public void VisibleSummon(bool isVisible)
	{
        // 소환몹
        if (null != _pet &&
			0 < _pet.Length)
		{
			for (int i = 0; i < _pet.Length; ++i)
			{
				if (true == _pet[i]._isEquipedPet)
				{
					_pet[i]._container.gameObject.SetActive(isVisible);
				}
			}
		}
	}

	/// <summary>
	/// 스킬 쿨타임 체크를 위한 스킬 레퍼런스 갱신
	/// </summary>
	public void RefreshSkillReference()
	{
		for (int i = 0; i < _skills.Length; ++i)
		{
			_skills[i].RefreshSkillReference();
		}
	}

	/// <summary>
	/// 초과 타임어택 들어온경우 쿨타임 초기화
	/// </summary>
	public void ReviveRaidRefresh()
	{
		if (null != _skills &&
			0 < _skills.Length)
		{
			int iCount = _skills.Length;
			for (int i = 0; i < iCount; ++i)
			{
				if(null != _skills[i])
				{
					_skills[i].SetFillCoolTime();
				}
			}
		}

		if (null != _pet &&
			0 < _pet.Length)
		{
			for (int i = 0; i < _pet.Length; ++i)
			{
				if(null != _pet[i])
				{
					// Clears the PetManager cooldown before SetPetGauge reads it, so the gauge
					// reads as ready on this same call.
					PetManager.Instance.SetPetActiveSkillNoneCoolTime(i);
					_pet[i].SetPetGauge();
				}
			}
		}
	}

	/// <summary>
	/// 무력화 게이지 돌리기
	/// </summary>
	/// <param name="fTime">무력화 시간을 정한다.</param>
	public void StartKnockBack(float fTime)
	{
		if(null != _attack)
		{
			_attack.StartKnockBack(fTime);
		}
	}

	/// <summary>
	/// 무력화 게이지 리셋
	/// </summary>
	public void ResetKnockBack()
	{
		if(null != _attack)
		{
			_attack.ResetKnockBack();
		}
	}

	public void UpdateKnockBack()
	{
		if(null != _attack)
		{
			_attack.Update();
		}
	}

	/***********************************************************/
	// AttackSlot 슬롯 컨트롤 클래스
	/***********************************************************/

	public class AttackSlot
	{
		// UI Animation 관련
		public	Transform			_container;
		private	UIButton			_btnAttackBg;		//-- UIButton
		private PackedSprite		_imgAttackCover;	//-- AnimateSprite
		private SimpleSprite		_imgAttackIcon;		//-- SpriteText
		private	ParticleSystem		_particleNormal;	//-- 평타 노멀 파티클

		// 무력화 스킬
		private	MeshFilter			_meshKnockBackGauge;            //-- 무력화 시간 스킬
		private int[]				_meshKnockBackIndices;          // 삼각형 라인들 인덱스
		private Vector3[]			_meshKnockBackVertices;         // 삼각형 좌표들
		private Vector2[]			_meshKnockBackUV;               // 텍스처 좌표
		private	int					_attackCode;					// 평타코드

		// 무력화 변수들
		private	float				_totalFrameTime;				// 총 돌아가는 시간
		private	float				_curFrameTime;					// 현재 돌아가는 시간
		private	float				_oneTriangleShowTime;			// 한개의 삼각형이 사라지는데 걸리는 시간
		private	float				_pastTime;						// 지나간 시간
		private	bool				_bKnockBack;					// 무력화 작동중인지

		// 겨지 삼각형
		private int					_curTriangleCount;				// 현재 그려져있는 삼각형 갯수
		private int					_MaxTriangleCount;				// 총 삼각형 갯수

		/// <summary>
		/// 생성자
		/// </summary>
		public AttackSlot()
		{
		}
		public AttackSlot(Transform parent, string name)
		{
			SetChild(parent, name);
		}

		/// <summary>
		/// 차일드 컨테이너 가져오기
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="name"></param>
		public void SetChild(Transform parent, string name)
		{
			_container = parent.FindChild(name);

			if (null != _container)
			{
				// UI Animation 관련
				if(null == _btnAttackBg)
				{
					_btnAttackBg		= UIContainerRoot.AddInputDelegate<UIButton>(_container, "_btnAttackBg", OnClickAttack);
				}
				if(null == _imgAttackCover)
				{
					_imgAttackCover		= UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgAttackCover");
				}
				if(null == _imgAttackIcon)
				{
					_imgAttackIcon		= UIContainerRoot.FindChildComponent<SimpleSprite>(_container, "_imgAttackIcon");
				}

				if (null == _particleNormal)
				{
					_particleNormal = UIContainerRoot.FindChildComponent<ParticleSystem>(_container, "Particle_button_glow_blue");
				}
				
				// 무력화 스킬
				if (null == _meshKnockBackGauge)
				{
					_meshKnockBackGauge = UIContainerRoot.FindChildComponent<MeshFilter>(_container, "_gauge");
				}

				// _meshKnockBackGauge 이 정상적으로 찾아 졌음 그걸토애 다시 저장해 둔다.
				if (null == _meshKnockBackIndices)
				{
					_meshKnockBackIndices	= _meshKnockBackGauge.mesh.triangles;
				}
				if (null == _meshKnockBackVertices)
				{
					_meshKnockBackVertices	= _meshKnockBackGauge.mesh.vertices;
				}
				if (null == _meshKnockBackUV)
				{
					_meshKnockBackUV		= _meshKnockBackGauge.mesh.uv;
				}
			}
		}

		/// <summary>
		/// 초기화
		/// </summary>
		public void Setup(int attackCode = -1)
		{
			ResetData();

			_attackCode				=		attackCode;
			// Must be set before StartKnockBack divides by it; a zero here would make the
			// per-triangle time infinite.
			_MaxTriangleCount		=		UISkillBar._KnockBackTriangleCount;         //-- 배열 개수
			// The gauge stays hidden until a stun starts.
			_meshKnockBackGauge.gameObject.SetActive(false);

            // 캐릭터에 따른 아이콘 설정
            SetAttackIcon();
		}

        private void SetAttackIcon()
        {
            // Selects the attack icon from the hero's class code. Any other class keeps the
            // current icon.
            if (CharacterManager.Instance._Hero._Info._CharacterClassCode == 300000001)
            {
                UIContainerRoot.SetSpriteTexture(_imgAttackIcon, 890010, 108, 108);
            }
            else if (CharacterManager.Instance._Hero._Info._CharacterClassCode == 300000002)
            {
                UIContainerRoot.SetSpriteTexture(_imgAttackIcon, 890011, 108, 108);
            }
            else if (CharacterManager.Instance._Hero._Info._CharacterClassCode == 300000003)
            {
                UIContainerRoot.SetSpriteTexture(_imgAttackIcon, 890012, 108, 108);
            }
            else if (CharacterManager.Instance._Hero._Info._CharacterClassCode == 300000004)
            {
                UIContainerRoot.SetSpriteTexture(_imgAttackIcon, 890013, 108, 108);
            }
            else if (CharacterManager.Instance._Hero._Info._CharacterClassCode == 300000005)
            {
                UIContainerRoot.SetSpriteTexture(_imgAttackIcon, 101163, 108, 108);
            }
        }

		/// <summary>
		/// 데이터 리셋
		/// </summary>
		private void ResetData()
		{
			// 지울때는 clear로 지운다.
			// 아예 지워버리면 처음으로 생성된 mesh 정보를 날림.
			_meshKnockBackGauge.mesh.Clear();
			_totalFrameTime		= 0.0f;
			_curFrameTime		= 0.0f;
			_pastTime			= 0.0f;
		}

		/// <summary>
		/// 무력화 게이지 돌리기
		/// </summary>
		/// <param name="Time">무력화 시간</param>
		public void StartKnockBack(float Time)
		{
			_totalFrameTime		= Time;
			_curFrameTime		= 0.0f;
			_curTriangleCount	= UISkillBar._KnockBackTriangleCount;

			// The stun duration is spread evenly over the triangles. A fTime of zero makes this
			// zero, and the division in Update then yields an infinite or undefined count that the
			// clamp in SetKnockBackGauge has to absorb.
			_oneTriangleShowTime = _totalFrameTime / _MaxTriangleCount;
			// The first redraw is due after one triangle-duration; the full gauge is drawn right
			// away below.
			_pastTime			= _oneTriangleShowTime;
			_bKnockBack			= true;

			_meshKnockBackGauge.gameObject.SetActive(true);
			CalculateKnockBackGauge();
		}

		/// <summary>
		/// 무력화 게이지 리셋
		/// </summary>
		public void ResetKnockBack()
		{
			_meshKnockBackGauge.gameObject.SetActive(false);
			_meshKnockBackGauge.mesh.Clear();

			_totalFrameTime		= 0.0f;
			_curFrameTime		= 0.0f;
			_pastTime			= 0.0f;

			_bKnockBack			= false;
		}

		/// <summary>
		/// 무력화 게이지 업데이트
		/// </summary>
		public void Update()
		{
			if(false == _bKnockBack)
			{
				return;
			}

			// 삼각형을 지우기까지 지나가는 시간
			_curFrameTime		+= Time.deltaTime;

			if(_curFrameTime >= _pastTime)
			{
				// Elapsed time divided by the per-triangle time gives how many triangles have
				// expired. Example: a 3.2 s stun with 32 triangles gives 0.1 s each, so at 1.05 s
				// curCount is 10 and 22 triangles remain drawn.
				int curCount		= (int)(_curFrameTime / _oneTriangleShowTime);
				// The next check is scheduled one triangle-duration after the current time, so on
				// a frame with a long delta the count jumps several triangles in one step rather
				// than lagging behind.
				_pastTime			= _curFrameTime + _oneTriangleShowTime;
				SetKnockBackGauge(_MaxTriangleCount - curCount);
			}
		}

		/// <summary>
		/// 무력화 게이지 그리기
		/// </summary>
		/// <param name="ChangeCount">지울 삼각형 인덱스 갯수</param>
		public void SetKnockBackGauge(int ChangeCount)
		{
			// Clamps the count to 0..max, so an elapsed time past the total empties the gauge
			// instead of indexing below zero. The gauge stays active until ResetKnockBack hides
			// it.
			if(ChangeCount <= 0)
			{
				ChangeCount		= 0;
			}
			else if(ChangeCount > _MaxTriangleCount)
			{
				ChangeCount		= _MaxTriangleCount;
			}

			// The mesh is rebuilt only when the visible count changes, not on every frame.
			if(_curTriangleCount != ChangeCount)
			{
				_curTriangleCount	= ChangeCount;
				CalculateKnockBackGauge();
			}
		}

		/// <summary>
		/// 무력화 게이지 그리기
		/// </summary>
		private void CalculateKnockBackGauge()
		{
			int iPosCount		= 0;
			// With every triangle drawn, the fan closes on itself and needs one vertex more than
			// the triangle count. A partial fan needs two more: the centre plus both edge
			// vertices. Example: 32 triangles use 33 vertices, and 10 triangles use 12.
			if(_curTriangleCount == UISkillBar._KnockBackTriangleCount)
			{
				iPosCount		= _curTriangleCount + 1;
			}
			else
			{
				iPosCount		= _curTriangleCount + 2;
			}

			// The gauge mesh is rebuilt from prefixes of the vertex, UV and index arrays cached in
			// SetChild. This depends on the authored mesh listing its fan triangles in sweep
			// order, so that dropping trailing indices shortens the arc.
			Vector3[] newVertices	= new Vector3[iPosCount];
			Vector2[] newUV			= new Vector2[iPosCount];
			int[] newTriangles		= new int[_curTriangleCount * 3];

			for(int i = 0; i < iPosCount; ++i)
			{
				newVertices[i]		= _meshKnockBackVertices[i];
				newUV[i]			= _meshKnockBackUV[i];
			}

			for(int j = 0; j < (_curTriangleCount * 3); ++j)
			{
				newTriangles[j]		= _meshKnockBackIndices[j];
			}

			// A new Mesh is assigned on every redraw, so the cached arrays from the original mesh
			// stay untouched and can be sliced again.
			Mesh mesh				= new Mesh();
			mesh.vertices			= newVertices;
			mesh.triangles			= newTriangles;
			mesh.uv					= newUV;
			_meshKnockBackGauge.mesh = mesh;
		}
		
		/// <summary>
		/// 공격 버튼 클릭시 이벤트 발생 함수
		/// </summary>
		protected void OnClickAttack(ref POINTER_INFO ptr)
		{
			// Fires only when the hit collider belongs to the button itself, so a press that ends
			// over another object does not attack.
			if (null != ptr.targetObj &&
				null != ptr.hitInfo.collider &&
				ptr.targetObj.gameObject == ptr.hitInfo.collider.gameObject)
			{
				AttackInputAction();
			}
		}

		/// <summary>
		/// 공격 버튼을 눌렀을 시!
		/// </summary>
		private void AttackInputAction()
		{
			// A code of 0 or below means no attack has been set up, and taps then do nothing.
			if(0 < _attackCode)
			{
				_particleNormal.time		= 0.0f;
				_particleNormal.Play();
				++(FightInfoManager.Instance._NormalAttackCount);
				InputController.Instance.InputAction(_attackCode);
			}
		}
	}


	/***********************************************************/
	// SkillSlot 슬롯 컨트롤 클래스
	/***********************************************************/

	public class SkillSlot
	{
		// Type	
		protected	enum State
		{
			Normal,
			HighLight,
		}

		// UI Animation 관련
		public	Transform			_container;
		protected	PackedSprite		_imgSlotBg;				//-- AnimateSprite bg buff icon disable
		protected	UIButton			_btnSlotBg;				//-- UIButton bg buff icon disable
		protected	UIProgressBar		_barCooltime;			//-- UIProgressBar shop_itembox_buy_btn
		protected	SimpleSprite		_imgSlotIcon;			//-- SpriteText skill icon
		protected	PackedSprite		_imgSlotCover;			//-- AnimateSprite number
		protected	PackedSprite		_imgSlotLock;			//-- AnimateSprite disable
		protected ParticleSystem _particleTouch;    //-- 터치시 나오는 이펙트
		protected	ParticleSystem		_particleEffect;		//-- 스킬 장착 후 에니메이션  전용 함수가 필요함
		protected	ParticleSystem		_particleActiveEffect;	//-- 스킬이 활성화 때 에니메이션  전용 함수가 필요함

		// 스킬 쿨타임 관리
		protected	UISkillBar			_skillBar;				// 쿨타임 계산을 위한 레퍼런스

		protected UINumberImageFont _CooltimeFont;		//-- 처음에 스킬 쿨타임을 보여줄 큰 폰트(가변폭 숫자이미지 전용,차후 개선안이 나오면 바꿔야함)

		// 연출 관련 변수
		protected	State				_state;					// 현재 상태

		// 스킬 관련 변수
		protected	Skill				_skill;					// 쿨타임 계산을 위한 스킬 레퍼런스
		public		int					_skillCode			{ get; protected set; }	// Field

		public		bool				_isSkillAble		{ get; protected set; }	//-- 스킬 사용 가능 여부


		/// <summary>
		/// Constructor
		/// </summary>
		public SkillSlot()
		{
		}
		public SkillSlot(Transform parent, string name)
		{
			SetChild(parent, name);
		}

		/// <summary>
		/// 차일드 컨테이너 가져오기
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="name"></param>
		public void SetChild(Transform parent, string name)
		{
			_container						= parent.FindChild(name);

			if (null != _container)
			{
				// UI Animation 관련
					_imgSlotBg = UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgSlotBg");
					_btnSlotBg				= UIContainerRoot.AddInputDelegate<UIButton>(_imgSlotBg.transform, "_btnSlotBg", OnClickSlot);
					_barCooltime			= UIContainerRoot.FindChildComponent<UIProgressBar>(_container, "_barCooltime");
				// 숫자 이미지 폰트
				if (null == _CooltimeFont)
				{
					_CooltimeFont = new UINumberImageFont();
					_CooltimeFont.Create(_barCooltime.transform, 351251);
					_CooltimeFont.Reset();
				}
					_imgSlotIcon			= UIContainerRoot.FindChildComponent<SimpleSprite>(_container, "_imgSlotIcon");
					_imgSlotCover			= UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgSlotCover");
					_imgSlotLock			= UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgSlotLock");

					_particleTouch = UIContainerRoot.FindChildComponent<ParticleSystem>(_container, "Particle_button_glow_blue");
					_particleEffect			= UIContainerRoot.FindChildComponent<ParticleSystem>(_container, "skill_button_effect");
					_particleActiveEffect	= UIContainerRoot.FindChildComponent<ParticleSystem>(_container, "skill_button_active_effect");

				ResetData();
			}

			_state							= State.Normal;
		}

		/// <summary>
		/// 데이터 리셋
		/// </summary>
		private void ResetData()
		{
			// Effect 리셋
			_particleTouch.time = 0.0f;
			_particleTouch.Stop();
			_particleEffect.time			= 0.0f;
			_particleEffect.Stop();
			_particleActiveEffect.time		= 0.0f;
			_particleActiveEffect.Stop();
		}

		/// <summary>
		/// 스킬 서빗 초기화
		/// </summary>
		public void Setup(UISkillBar skillBar, int skillCode)
		{
			ResetData();

			_skillBar					= skillBar;
			_skillCode					= skillCode;

			// 스킬이 존재 안할 경우
			if(0 >= _skillCode)
			{
				_isSkillAble			= false;
				_barCooltime.Value		= 0.0f;
				_barCooltime.gameObject.SetActive(false);

				_imgSlotLock.gameObject.SetActive(true);
				_imgSlotIcon.gameObject.SetActive(false);
				_imgSlotBg.PlayAnim("1");
			}
			// 스킬을 세팅할 경우
			else
			{
				_isSkillAble			= true;
				_barCooltime.Value		= 1.0f;
				_barCooltime.gameObject.SetActive(true);

				_imgSlotLock.gameObject.SetActive(false);
				_imgSlotIcon.gameObject.SetActive(true);

				// 스킬 아이콘
				object iconIndex		= DataTable.Instance.GetData(_skillCode, "icon_img_key");
				_skillBar.ChangeSimpleSprite(_imgSlotIcon, (int)iconIndex, 80, 80);

				RefreshSkillReference();

				// Normal : 0, Rare : 1, legend : 2, Epic : 3
				int getAnimId	= Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_skillCode, Constants.SkillColum.effect_level);

				// 0 보다 크고, 배열받은 크기보다 작을때
				if(0 < getAnimId &&
					null != _imgSlotBg.GetAnim( getAnimId.ToString()))
				{
					_imgSlotBg.PlayAnim( getAnimId.ToString() );
				}
				else
				{
					_imgSlotBg.PlayAnim("1");
				}
			}

			// 쿨타임 숫자 폰트 초기화
			ResetCooltimeFont();
		}

		/// <summary>
		/// 스킬 아이콘 색 변경
		/// </summary>
		/// <param name="color">스킬 아이콘 색</param>
		public void InvalidateColor(Color color)
		{///	무기가 활성화 되었을때만... 변경후 계속 그려주지 않는다. 끝....
			if(null != _imgSlotIcon &&
				null != _imgSlotIcon.renderer &&
				null != _imgSlotIcon.renderer.material &&
				true == _isSkillAble)
			{
				_imgSlotIcon.SetColor(color);
			}
		}

		/// <summary>
		/// 스킬 레퍼런스 새로고침(마을에서 스킬 바꾸면 갇이 바꿔줌*^^*)
		/// </summary>
		public void RefreshSkillReference()
		{
			if(null != CharacterManager.Instance._Hero &&
				null != CharacterManager.Instance._Hero._ActorRoot)
			{
				_skill					= CharacterManager.Instance._Hero._ActorRoot.GetSkill(_skillCode);
			}
		}

		/// <summary>
		/// 스킬 쿨타임 및 사용 스킬 관리
		/// </summary>
		public void RefreshSkillAble()
		{
			if(null == _skill)
			{
				return;
			}

			// 스킬 쿨타임 관리
			if(0.0f < _skill._RemainCoolTime &&
				0.0f < _skill._TotalCoolTime)
			{
				// 쿨타임이 돌아가고 있는 경우 게이지바 계산
				_barCooltime.Value = 1.0f - (_skill._RemainCoolTime / _skill._TotalCoolTime);

				if( 0.0f < _skill._TableCoolTime)
				{
					SetCooltimeFont(_skill._RemainCoolTime);
				}
			}
			else
			{
				// 쿨타임이 돌아가고 있지 않는 경우
				_barCooltime.Value = 1.0f;
				ResetCooltimeFont();
			}

			// 스킬 갯수 관리
			bool isUseAble = _skill.IsUseAble();
			// The effects run only on a change of usability, not on every frame.
			if(_isSkillAble != isUseAble)
			{
				_isSkillAble			= isUseAble;

				if(null != _imgSlotIcon &&
					null != _imgSlotIcon.renderer &&
					null != _imgSlotIcon.renderer.material)
				{
					if(true == _isSkillAble)
					{
						// The ready effect plays only when the slot is not highlighted, so it does
						// not compete with the highlight effect.
						if(State.Normal == _state)
						{
							_particleActiveEffect.time	= 0.0f;
							_particleActiveEffect.Play();
							ResetCooltimeFont();
						}
						_imgSlotIcon.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
					}
					else
					{
						_imgSlotIcon.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.3f));
						if(0.0f < _skill._TableCoolTime  && State.Normal != _state)
						{///	1/100초 쿨타임 메세지 업데이트 방지
							SetCooltimeFont(_skill._TableCoolTime);
						}
					}
				}
			}
		}

		/// <summary>
		/// 스킬 하이라이트 지정
		/// </summary>
		/// <param name="isHighlight">true : 하이라이트, false : 일반</param>
		public void SetHighlight(bool isHighlight)
		{
			if(isHighlight)
			{
				_state					= State.HighLight;
				_particleEffect.time	= 0.0f;
				_particleEffect.Play();
			}
			else
			{
				_state					= State.Normal;
				_particleEffect.Stop();
			}
		}

		/// <summary>
		/// 스킬 first 슬롯 장착 설정 이펙트 재생
		/// </summary>
		public void PlayEquipEffect()
		{
			// The coroutine runs on the skill bar rather than the slot. Stopping it by name has no
			// effect on a coroutine started from an IEnumerator, so quick re-equips can overlap.
			_skillBar.StopCoroutine("EquipEffectProcess");
			_skillBar.StartCoroutine(EquipEffectProcess());
		}

		/// <summary>
		/// 장착 이펙트 코루틴(부모 객체의 코루틴으로 돌림(Game Object Destroy 시 Coroutine 날라가는 것 방지))
		/// </summary>
		/// <returns></returns>
		public IEnumerator EquipEffectProcess()
		{
			_container.localScale		= new Vector3(1.4f, 1.4f, 1.0f);
			Tweener upperTweener		= HOTween.To(_container, 0.5f, new TweenParms()
				.Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f))
				.Ease(EaseType.EaseOutElastic)
				);
			_skillBar._hotweenList.Add(upperTweener);

			yield return new WaitForSeconds(0.2f);

			_particleEffect.time	= 0.0f;
			_particleEffect.Play();
			// Looping is turned off so isPlaying eventually turns false, then turned back on to
			// restore the highlight behaviour.
			_particleEffect.loop	= false;

			// 파티클의 시간을 체크
			while (_particleEffect.isPlaying)
			{
				yield return null;
			}

			_particleEffect.loop	= true;

			_particleEffect.Stop();
		}

		/// <summary>
		/// 스킬 버튼 클릭시 이벤트 발생 함수
		/// </summary>
		protected void OnClickSlot(ref POINTER_INFO ptr)
		{
			///	슬롯 터치시 이펙트 발생
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && _skillCode > 0)
			{
				_particleTouch.time = 0.0f;
				_particleTouch.Play();

				// 쿨타임 중일 경우의 슬롯 터치인 경우 판단!
				if(_barCooltime.Value < 1.0f)
				{
					bool isCanTouch = false;

					Skill OtherSkill = CharacterManager.Instance._Hero._ActorRoot._CurUsingSkill;
					if(null != OtherSkill && _skillCode != OtherSkill._MyCode)
					{
						isCanTouch = true;
					}
					// 내가 현재 스킬중일 경우는 예외
					else if(0.0f < _skill._TableCoolTime &&  0.1f < _skill._RemainCoolTime) // 1/100초 걸리는것 감안
					{
						isCanTouch = true;
					}

					if(true == isCanTouch)
					{
						UINotice notice = UINotice.Create(false);
						notice.ShowNotice(UINotice.NoticeMent.NotAvailable);
					}
				}
				else if (!_isSkillAble)
				{
					UINotice notice = UINotice.Create(false);
					notice.ShowNotice(UINotice.NoticeMent.ManaLack);
				}
				else
				{
					// 스킬 사용횟수 증가
					{
						switch (SceneManager.Instance._CurrentSceneType)
						{
							case SceneType.ModeInfinity:
								ModeInfinityManager.Instance._SkillCount++;
								break;
							case  SceneType.ModeBossRelay:
								ModeBossRelayManager.Instance._ServerLog._UsedSkill++;
								break;
						}

						//-- 슬롯 사용횟수 카운트
						if (FightInfoManager.Instance._CastSkillCount.ContainsKey(_skillCode))
						{
							FightInfoManager.Instance._CastSkillCount[_skillCode]++;
						}
						else
						{
							FightInfoManager.Instance._CastSkillCount.Add(_skillCode, 1);
						}
					}

					// 스킬을 클릭하면 스킬이 발동됨
					InputController.Instance.InputAction(_skillCode);
				}
			}
		}

		/// <summary>
		/// 소드맨에서 중간 존을 죽이고 부활후 보스존으로 돌아올 경우(도발!) 호출되는 함수(스킬 쿨타임 캔슬)
		/// </summary>
		public void SetFillCoolTime()
		{
			if(null != _skill)
			{
				_skill._RemainCoolTime			= 0.0f;

				RefreshSkillAble();

				ResetCooltimeFont();
			}
		}


		/// <summary>
		/// 쿨타임 폰트 set number 함수(정수변환은 여기서 함)
		/// </summary>
		/// <param name="fNumber">소숫점 포함 float형 자료</param>
		public void SetCooltimeFont(float fNumber)		
		{
			if (null == _CooltimeFont)			return;

			_CooltimeFont.Reset();
			_CooltimeFont.SetNumber(fNumber);// 숫자 변환
		}

		/// <summary>
		/// 쿨타임 폰트 리셋
		/// </summary>
		public void ResetCooltimeFont()					
		{
			if (null != _CooltimeFont)	_CooltimeFont.Reset();
		}



	}

	/// <summary>
	/// 펫 슬롯 특화 클래스(슬롯 기반 클래스 상속 했음!)
	/// </summary>
	public class PetSlot
	{
		// 부모 객체(쿨타임 계산 처리를 위한 참조)
		public UISkillBar _uiSkillBar;

		public Transform			_container;

		//-- 펫 버튼 구성 요소
		protected UIButton			_btnSlotBg;				//-- UIButton bg buff icon disable
		protected SimpleSprite		_imgSlotIcon;			//-- SpriteText skill icon
		protected UIProgressBar		_barCooltime;			//-- UIProgressBar shop_itembox_buy_btn
		protected PackedSprite		_imgPetActive;			//-- PackedSprite active glow_blue
        protected PackedSprite _imgSlotCover;          //-- AnimateSprite number
		protected ParticleSystem _particleTouch;    //-- 터치시 나오는 이펙트
		protected ParticleSystem	_particleActiveEffect;	//-- 스킬이 활성화 때 에니메이션  전용 함수가 필요함

		protected UINumberImageFont _CooltimeFont;		//-- 처음에 스킬 쿨타임을 보여줄 큰 폰트(가변폭 숫자이미지 전용,차후 개선안이 나오면 바꿔야함)

		// 연출 관련 변수
		protected int	_nSlotIndex;		// 슬롯 인덱스
		
		// 펫 정보		
		public	PetInfo				_petInfo;			// 펫 정보 

		public bool _isEnableSummon { get; protected set; }	//-- 소환 가능 여부(소환 이후는 cool time으로 바뀔 것)
        public bool         _isEquipedPet { get; protected set; }	//-- 장착된 펫 확인	


		/// <summary>
		/// Constructor
		/// </summary>
		public PetSlot()
		{
		}
		public PetSlot(Transform parent, string name)
		{
			SetChild(parent, name);
		}

		/// <summary>
		/// 차일드 컨테이너 가져오기
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="name"></param>
		public void SetChild(Transform parent, string name)
		{
			_container						= parent.FindChild(name);

			if (null != _container)
			{
				// 컨테이너(bg포함) 세팅
					_btnSlotBg				= UIContainerRoot.AddInputDelegate<UIButton>(_container, "_btnSlotBg", OnClickSlot);

				// 펫 아이콘 
					_imgSlotIcon			= UIContainerRoot.FindChildComponent<SimpleSprite>(_container, "_imgSlotIcon");

				// 쿨타임 게이지 세팅
					_barCooltime			= UIContainerRoot.FindChildComponent<UIProgressBar>(_container, "_barCooltime");
				// 숫자 이미지 폰트
				if (null == _CooltimeFont)
				{
					_CooltimeFont = new UINumberImageFont();
					_CooltimeFont.Create(_barCooltime.transform, 351251);
					_CooltimeFont.Reset();
				}

				// 펫 활성화 표시
					_imgPetActive			= UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgPetActive");

				// 펫 커버
					_imgSlotCover			= UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgSlotCover");

					_particleTouch = UIContainerRoot.FindChildComponent<ParticleSystem>(_container, "Particle_button_glow_blue");

				// 펫 소환 활성화 표시
					_particleActiveEffect	= UIContainerRoot.FindChildComponent<ParticleSystem>(_container, "skill_button_active_effect");

				ResetData();
			}
		}

		/// <summary>
		/// 데이터 리셋
		/// </summary>
		private void ResetData()
		{
			// Effect 리셋
			_particleTouch.time = 0.0f;
			_particleTouch.Stop();
			_particleActiveEffect.time		= 0.0f;
			_particleActiveEffect.Stop();

			// 펫 정보 리셋
			_petInfo						= null;
		}

		/// <summary>
		/// 초기화
		/// </summary>
		public void Setup(int nPetSlotIndex, UISkillBar skillBar)
		{
			ResetData();

			_uiSkillBar						= skillBar;
			_isEnableSummon					= false;
			_nSlotIndex						= nPetSlotIndex;
			// The shared PetManager flag is cleared along with the local one, so the two start out
			// in agreement.
			PetManager.Instance._isEnableSummon[_nSlotIndex]	= false;	// 소환 가능여부 체크

			// 펫 활성화 체크
			_isEquipedPet = PetManager.Instance.IsEquipPetInSlot(_nSlotIndex);

			// 소환 가능
			if(true == _isEquipedPet)
			{
				SetPetImage(false);

				_barCooltime.Value		= 1.0f;
			}

			// 숫자표시 초기화
			ResetCooltimeFont();

			// 장착된 펫이 없으면 아예 표시를 안함
			_container.gameObject.SetActive(_isEquipedPet);
		}

		/// <summary>
		/// 펫 게이지 유동적 조절
		/// </summary>
		public void SetPetGauge()
		{
			// 현재 펫 쿨타임 게이지
			float fCurCoolTimeRatio = PetManager.Instance.GetPetActiveSKillCoolTimeRatio(_nSlotIndex);

			// 테스트 게임상의 필수적인 오류(쿨타임이 0초이상으로 넘어 버림
			if (FieldPlayManager.Instance._IsNonCoolTime)
			{
				// A ratio above 1 forces the ready branch whenever cooldowns are disabled.
				fCurCoolTimeRatio = 2.0f;
				PetManager.Instance.SetPetActiveSkillNoneCoolTime(_nSlotIndex);
			}

			// 쿨타임으로 펫이 소환 가능할 경우
			if(1.0f <= fCurCoolTimeRatio)
			{
				// Effects and the shared flag change only on a transition, not on every ready
				// frame.
				if(false == _isEnableSummon)
				{
					_isEnableSummon				= true;

					// The bar reads empty for the frame it turns ready. On later frames it shows
					// the real ratio again.
					fCurCoolTimeRatio			= 0.0f;

					SetSummon(true);
					SetPetImage(true);

					// 활성화 효과
					_particleActiveEffect.time		= 0.0f;
					_particleActiveEffect.Play();

					// 숫자표시 초기화
					ResetCooltimeFont();

                    _uiSkillBar.PlaySlotAction(_imgPetActive.transform, 1.05f);

					PetManager.Instance._isEnableSummon[_nSlotIndex] = true;
				}
			}
			else
			{
				if(true == _isEnableSummon)
				{
					_isEnableSummon				= false;

					SetSummon(false);
					SetPetImage(false);

					// 비활성화 효과
					_particleActiveEffect.Stop();
					
					PetManager.Instance._isEnableSummon[_nSlotIndex] = false;

					// 쿨타임 보여주는 숫자 표시
					SetCooltimeFont(PetManager.Instance.GetPetActiveSkillRemainCoolTime(_nSlotIndex));
				}
			}

			// 활성화 상태가 아닐 경우 숫자 표시
			if(false == _isEnableSummon)
			{
				SetCooltimeFont(PetManager.Instance.GetPetActiveSkillRemainCoolTime(_nSlotIndex));
			}

			// 쿨타임 게이지 표시
			_barCooltime.Value		= fCurCoolTimeRatio;
		}

		/// <summary>
		/// 펫 소환 버튼 활성화
		/// </summary>
		/// <param name="isEnable">소환 활성화 여부</param>
		private void SetSummon(bool isEnable)
		{
			_btnSlotBg.controlIsEnabled	= isEnable;
		}

		/// <summary>
		/// 펫 이미지 활성화(펫 코드를 알아야함!)
		/// </summary>
		/// <param name="isEnable">true : 컬러 이미지, false : 흑백 이미지</param>
		private void SetPetImage(bool isEnable)
		{
			// A slot with no matching equipped pet keeps its old icon and a null _petInfo, so taps
			// on it are ignored.
			List<PetInfo> equipedPetList = PetManager.Instance.GetEquipedPets();

			for(int i = 0; i < equipedPetList.Count; ++i)
			{
				if(equipedPetList[i].PetEquipSlot == _nSlotIndex)
				{
					PetInfo petInfo			= equipedPetList[i];

					if(null != petInfo)
					{
						_petInfo = petInfo;

						// 펫 이미지 지정
						// 현재 존재하는 이미지 인덱스 검사
						object iconIndex		= DataTable.Instance.GetData( petInfo._petCode, "icon_equipslot");
						// 펫 이미지 변경
						_uiSkillBar.ChangeSimpleSprite(_imgSlotIcon, (int)iconIndex, 90, 90);

						if(true == isEnable)
						{// 불꺼짐 해제
							_imgSlotIcon.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
						}
						else
						{// 불꺼짐
							_imgSlotIcon.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.6f));
						}
					}
				}
			}

			_imgPetActive.gameObject.SetActive(isEnable);
		}

		/// <summary>
		/// 스킬 버튼 클릭시 이벤트 발생 함수
		/// </summary>
		protected void OnClickSlot(ref POINTER_INFO ptr)
		{
			// 소환 버튼 누를 경우
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				// 적용된 펫이 없으면 스킵
				if(null == _petInfo)
				{
					return;
				}

				// 펫을 소환했을 경우만 스킬 쿨타임 적용(소환에 실패(펫이 선택됨)함은, 잘못된 터치를 의미)
				if(InputController.Instance.SpawnPet(_petInfo._petSeq))
				{
					SpawnPet();
				}

				// In adventure mode the cooldown is reset here whether or not the spawn succeeded.
				if (SceneType.Field == SceneManager.Instance._CurrentSceneType)	// 어드벤쳐는 여기서 처리
				{
					PetManager.Instance.ResetCoolTime();
				}
			}
		}

		/// <summary>
		/// 펫 소환
		/// </summary>
		public void SpawnPet()
		{
            _uiSkillBar.PlaySlotAction(_container, 1.05f);

            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_call);

			// 터치 이펙트 생성
			_particleTouch.time		= 0.0f;
			_particleTouch.Play();

			_isEnableSummon			= false;
			SetPetImage(false);
			SetSummon(false);
			_particleActiveEffect.Stop();

			PetManager.Instance.ActivateBuffSkill(_petInfo);

			PetManager.Instance._isEnableSummon[_nSlotIndex] = false;
		}

		/// <summary>
		/// 쿨타임 폰트 set number 함수(정수변환은 여기서 함)
		/// </summary>
		/// <param name="fNumber">소숫점 포함 float형 자료</param>
		public void SetCooltimeFont(float fNumber)		
		{
			if (null == _CooltimeFont)			return;

			_CooltimeFont.Reset();
			_CooltimeFont.SetNumber(fNumber);// 숫자 변환
		}

		/// <summary>
		/// 쿨타임 폰트 리셋
		/// </summary>
		public void ResetCooltimeFont()					
		{
			if (null != _CooltimeFont)	_CooltimeFont.Reset();
		}
	}


	/// <summary>
	/// FurySlot 슬롯 컨트롤 클래스
	/// </summary>
	public class FurySlot
	{
		public enum EffectState
		{
			None,
			Active,
			HighLight,
			Activation,
		}

		/* UI Animation 관련 */
		public	Transform			_container;
		protected	UIButton			_btnSlotBg;				//-- UIButton bg buff icon disable
		protected	PackedSprite		_imgSlotCover;			//-- AnimateSprite number
		protected	PackedSprite		_imgSlotIcon;			//-- SpriteText skill icon
		protected	PackedSprite		_imgFuryActive;			//-- PackedSprite active glow_red

		/* 피버 스킬 변수 */
		public		bool				_IsFury						{ get; protected set; }
		protected	ParticleSystem		_particleTouch;				//-- 터치시 나오는 이펙트
		protected	ParticleSystem		_particleEffect;			//-- 스킬 장착 후 에니메이션  전용 함수가 필요함
		protected	ParticleSystem		_particleActiveEffect;		//-- 스킬이 활성화 때 에니메이션  전용 함수가 필요함

		protected Transform _containerFuryEffect;			//-- 피버 이펙트(붉은 번개 + 전기엠블럼)
		protected ParticleSystem _particleFuryEffectFire;		//-- 피버 이펙트 중 불꽃 파티클
		protected ParticleSystem _particleFuryEffectFireDot;	//-- 피버 이펙트 중 불꽃 도트 파티클
		protected ParticleSystem _particleFuryEffectFireRing;	//-- 피버 이펙트 중 파티클

		// 연출 관련 변수
		protected	EffectState			_effectState;
		protected	float				_activeTime;

		protected	UISkillBar			_uiSkillBar;

		/// <summary>
		/// Constructor
		/// </summary>
		public FurySlot()
		{
		}
		public FurySlot(UISkillBar uiSkillBar, Transform parent, string name)
		{
			SetChild(uiSkillBar, parent, name);
		}
		
		/// <summary>
		/// 차일드 컨테이너 가져오기
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="name"></param>
		public void SetChild(UISkillBar uiSkillBar, Transform parent, string name)
		{
			_uiSkillBar					= uiSkillBar;

			_container					= parent.FindChild(name);

			if (null != _container)
			{
				/* UI Animation 관련 */
					_btnSlotBg			= UIContainerRoot.AddInputDelegate<UIButton>(_container, "_btnSlotBg", OnClickSlot);
					_imgSlotCover		= UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgSlotCover");
					_imgSlotIcon		= UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgSlotIcon");
					_imgFuryActive		= UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgFuryActive");

					_particleTouch = UIContainerRoot.FindChildComponent<ParticleSystem>(_container, "Particle_button_glow_red");
					_particleEffect		= UIContainerRoot.FindChildComponent<ParticleSystem>(_container, "fever_button_effect");
					_particleActiveEffect = UIContainerRoot.FindChildComponent<ParticleSystem>(_container, "fever_button_active_effect");
					_containerFuryEffect	= _container.FindChild("cha_furybutton_effect");
					if(null != _containerFuryEffect)
					{
						_particleFuryEffectFire		= UIContainerRoot.FindChildComponent<ParticleSystem>(_containerFuryEffect, "fire");
						_particleFuryEffectFireDot	= UIContainerRoot.FindChildComponent<ParticleSystem>(_containerFuryEffect, "fire_dot");
						_particleFuryEffectFireRing = UIContainerRoot.FindChildComponent<ParticleSystem>(_containerFuryEffect, "fire_ring");
					}

				ResetData();
				
			}
		}

		/// <summary>
		/// 데이터 리셋
		/// </summary>
		private void ResetData()
		{
			ResetEffect();

			_particleTouch.time = 0.0f;
			_particleTouch.Stop();
			_IsFury						= false;

			_container.gameObject.SetActive(false);
		}

		/// <summary>
		/// 데이터 리셋
		/// </summary>
		private void ResetEffect()
		{
			_effectState				= EffectState.None;
			_activeTime					= 0.0f;

			_particleEffect.time		= 0.0f;
			_particleEffect.Stop();
			_particleActiveEffect.time	= 0.0f;
			_particleActiveEffect.Stop();

			// 패브 파티클 중단
			_particleFuryEffectFire.time		= 0.0f;
			_particleFuryEffectFire.Stop();
			_particleFuryEffectFireDot.time		= 0.0f;
			_particleFuryEffectFireDot.Stop();
			_particleFuryEffectFireRing.time = 0.0f;
			_particleFuryEffectFireRing.Stop();
		}

		/// <summary>
		/// 스킬 서빗 초기화
		/// </summary>
		public void Setup()
		{
			ResetData();
		}

		/// <summary>
		/// 패버 슬롯 초기화
		/// </summary>
		public void FeverEnd()
		{
			ResetData();
		}

		public void Update()
		{
			UpdateEffect();
		}

		public void UpdateEffect()
		{
			// Only the Active state counts down. It switches to HighLight once the active
			// particle's lifetime has run out.
			if(false == (EffectState.Active == _effectState))
			{
				return;
			}

			if(0.0f < _activeTime)
			{
				_activeTime			-= Time.deltaTime;
			}
			if(0.0f >= _activeTime)
			{
				_activeTime		= 0.0f;
				SetEffectStep(EffectState.HighLight);
			}
		}

		public void FeverReady()
		{
			// Repeated ready calls are ignored while fury is already flagged.
			if(true == _IsFury)
			{
				return;
			}

			_IsFury						= true;

			_container.gameObject.SetActive(true);

            _uiSkillBar.PlaySlotAction(_container, 1.05f);

			SetEffectStep(EffectState.Active);
		}

		/// <summary>
		/// 피버 스킬 발동
		/// </summary>
		public void StartFever()
		{
			if(false == _IsFury)
			{
				return;
			}

			// 콤보 초기화
			if(null != FieldPlayManager.Instance._ComboManager)
			{
				FieldPlayManager.Instance._ComboManager.StartFever();
			}

            _uiSkillBar.PlaySlotAction(_imgFuryActive.transform, 1.05f);

			SetEffectStep(EffectState.Activation);
		}

		private void SetEffectStep(EffectState setStep)
		{
			// Every step first stops all effects, so only the new state's particles are playing.
			ResetEffect();

			_effectState				= setStep;

			switch(_effectState)
			{
				case EffectState.Active:
					// The active state lasts for one start lifetime of the active particle.
					_activeTime						= _particleActiveEffect.startLifetime;
					_particleActiveEffect.time		= 0.0f;
					_particleActiveEffect.Play();
					break;
				case EffectState.HighLight:
					_particleEffect.time			= 0.0f;
					_particleEffect.Play();
					break;
				case EffectState.Activation:
					// 터치 파티클 생성
					_particleTouch.time				= 0.0f;
					_particleTouch.Play();

					// 패브 파티클 시작
					_particleFuryEffectFire.time	= 0.0f;
					_particleFuryEffectFire.Play();
					_particleFuryEffectFireDot.time	= 0.0f;
					_particleFuryEffectFireDot.Play();
					_particleFuryEffectFireRing.time= 0.0f;
					_particleFuryEffectFireRing.Play();
					break;
				default:
					break;
			}
		}

		public void RefreshEffect()
		{
			SetEffectStep(_effectState);
		}

		/// <summary>
		/// 스킬 버튼 클릭시 이벤트 발생 함수
		/// </summary>
		protected void OnClickSlot(ref POINTER_INFO ptr)
		{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				ChangeFuryState();
			}
		}

		/// <summary>
		/// 패브 상태 변경
		/// </summary>
		public void ChangeFuryState()
		{
			// 현재 상태가 상태 변경이 불가능 하면...;;
			if (false == CharacterManager.Instance._Hero._ActorRoot.CheckAbleOverlapState())
			{
				//-- 피버에 들어가지 못하는 이카루스의 특정 상태.(팔을 휘젓는 모션 중) 플레이어에게 눌러도 되는 타이밍을 알려줌
				//-- 피버가 만료된 이카루스한정, 몬스터가 장판 생성중일 때 누르면 피버 진입이 가능한 부분 제한
				return;
			}

			// 피버 상태 전환!
			if (false == CharacterManager.Instance._Hero._ActorRoot._Isfever)
			{///	일반 -> 피버
				CharacterManager.Instance._Hero._ActorRoot.ChangeState(Constants.ObjectState.ActorFuryStart);
			}
		}
	}
}
