using UnityEngine;
using System.Collections;

/// <summary>
/// Intro flow driven by a state machine. The enum values start at 1, in flow order, although
/// ChatLoginState comes before RequestUserInfoState in the enum.
/// </summary>
public class IntroMain : SceneMainBase
{
	public enum IntroStep
	{
		// 서버에 핑 보내어 확인
		CheckNetWorkConnection = 1,

		// Logo
		ShowLogo,

		// Intro
		ShowIntro,

		//DataTable 다운로드하여 저장
		DownloadDataTable,

		// Load DataTable Info in Local
		LoadTable,

		// Login 패킷. XML 방식을 위해 먼저 보냄.
		Login,
		
		//서버 작업중... 비행기 등장 
		Maintenance,

		// Request Asset Version Info
		RequestAssetVersion,
		
		// Request Version Info
		RequestVersion,

		// Load AssetBundles
		DownloadAssetBundles,

		// Connect game server
		Access,

		//게임시작 
		ShowStartGame,

		ChatLoginState,
		//유저정보 요청
		RequestUserInfoState,

	} // enum IntroStep

	private bool isNeedResume;

	public StateMachine<IntroStep, object> _StateMachine { get; protected set; }

	void Awake()
	{
		ExceptionHandler.Instance.DoNothing();
		ExceptionHandler.Instance.Enable();

		UIControlManager.Instance.DoNothing();
		InputController.Instance.DoNothing();
		ResourcePathManager.Instance.DoNothing();

		WordFilterManager.Instance.DoNothing();

		WebCommunicator.SetAddress();
	}

	/// <summary>
	/// SoundManager is initialised and one frame passes before the states are registered. The
	/// states are added before the first ChangeState call, so the machine can look up the key.
	/// </summary>
	protected override IEnumerator StartSceneLoading()
	{
		OBTARIX.SoundManager.Instance.Init();
		yield return null;

		// StateMachine 생성
		_StateMachine = new StateMachine<IntroStep, object>();

		// StateMachine 생성
		_StateMachine.AddState(IntroStep.CheckNetWorkConnection, new CheckNetworkConnection(this));
		
		// 로고 보여주는 스테이트
		_StateMachine.AddState(IntroStep.ShowLogo, new ShowLogoState(this));

		// 인트로 보여주는 스테이트
		_StateMachine.AddState(IntroStep.ShowIntro, new ShowIntroState(this));

		// 테이블 다운로드,저장 하는  스테이트
		_StateMachine.AddState(IntroStep.DownloadDataTable, new DownloadDataTableState(this));

		// 테이블 로컬에서 로드 하는 스테이트
		_StateMachine.AddState(IntroStep.LoadTable, new LoadTableState(this));

		//로그인 패킷 보냄(xml 처 리로 )
		_StateMachine.AddState(IntroStep.Login, new RequestLoginInform(this));
		
		//서버 점검중 visual footage 노출 
		_StateMachine.AddState(IntroStep.Maintenance, new Maintenance(this));

		_StateMachine.AddState(IntroStep.RequestAssetVersion, new RequestAssetVersionState(this));

		// Request version info
		_StateMachine.AddState(IntroStep.RequestVersion, new RequestVersionState(this));

		// Download needed assetbundles
		_StateMachine.AddState(IntroStep.DownloadAssetBundles, new DownloadAssetBundlesState(this));

		//게임시작 
		_StateMachine.AddState(IntroStep.ShowStartGame, new ShowStartGameState(this));
		
		//유저정보 요청
		_StateMachine.AddState(IntroStep.RequestUserInfoState, new RequestUserInfoState(this));
		
		//채팅로그인
		_StateMachine.AddState(IntroStep.ChatLoginState, new ChatLoginState(this));

		// 스테이트 변경
		ChangeState(IntroStep.CheckNetWorkConnection);

	}

	private void Update()
	{
		// Before StartSceneLoading finishes, the state machine is null, so updates are skipped.
		if (_StateMachine != null) _StateMachine.Update();
	}

	/// <summary>
	/// This must not be called before StartSceneLoading has created the state machine.
	/// </summary>
	public void ChangeState(IntroStep stateKey)
	{
		_StateMachine.ChangeState(stateKey);
	}

} // class IntroMain
