using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Constants.Networks;
using System.Text;
using StringConstants;
using static UI;
using OBTARIX;
using Constants;

/// <summary>
/// Queues requests and sends at most _MaxTransmit (1) at a time, each through the shared HS.WWW
/// gate. Replies go to NetworkManager.instance.ReceiveData per newline-separated line.
/// </summary>
public class WebCommunicator
{
	// Private

	// 가장 최근 패킷을 보낸 시간을 결정하기 위한 값
	private DateTime _timeGap = new DateTime(1970, 1, 1);
	
	private const int _MaxTransmit = 1;			// 최대 전송 횟수
	private const int _MaxChunked = 1;			// 최대 분할 요청 횟수

	static private string _VersionURL = (Constants.Networks.WebConstant.ServiceAddress + "/" + "hxh.php").ToLower();		// 버젼 체크 URL
	static private string _MainURL;				// 메인 URL
	static private string _CheatURL;			// 치트 URL
	static private string _LogURL = "https://game-log.example/contents/admin/log.php";
	static private string _CdnUrl = string.Empty;
	// 게임 로그인 ip
	private static string _GameLoginURL = "203.0.113.34";
	private static int _GameLoginPort = 4098;
	
	private MonoBehaviour _excutor;				// 전송 클래스
	private WaitForEndOfFrame _waitForEndOfFrame;

	private int _currentTransmit;								// 현재 전송 횟수
	private HashSet<int> _notPackingCommandList = new HashSet<int>(); // 패킹할 필요없는 커맨드 리스트


	// public
	public System.Collections.Queue _transmitDatas;
	private Dictionary<int, ArrayList> _sentDatas;			// 전송 완료 데이터를 담는 사전, packetSequence, Data  
	private Dictionary<int, int> _retryDatas;				// 전송 재시도를 전송 횟수, PacketSequence를 키로 데이터 번호를 타입으로 저장
	// 로그인시 사용될 소켓 클라이언트
	NetSocketClient socketClient;
	// Constructor
	public WebCommunicator()
	{
		_excutor = NetworkManager.instance;
		_waitForEndOfFrame = new WaitForEndOfFrame();
		
		_currentTransmit = 0;
		_transmitDatas = new System.Collections.Queue();
		_sentDatas = new Dictionary<int, ArrayList>();
		_retryDatas = new Dictionary<int, int>();

		AddNoPackingCommandList();
	}

	#region Get,Set URL

	public static string VersionURL ()
	{
		return _VersionURL;
	}

	public static string MainURL ()
	{
		return _MainURL;
	}

	public static string AssetBundleURL ()
	{
		return _CdnUrl + ClientInfo.Instance._AssetVersion + "/";
	}

	public static string AssetVersionTextURL ()
	{
		return _CdnUrl + ClientInfo.Instance._AssetVersion + "/AssetVersion.txt";
	}
	
	/// <summary>
	/// 게임서버와 연결하기 위한 ip를 가져옴.
	/// </summary>
	public static string GameLoginURL()
	{
		return _GameLoginURL;
	}
	
	/// <summary>
	/// 게임서버와 연결하기 위한 Port를 가져옴.
	/// </summary>
	public static int GameLoginPort()
	{
		return _GameLoginPort;
	}
	public static void SetAddress (string loginIP, string cheatIP, string cdnIP)
	{
		SetProtocolAddress(loginIP, cheatIP, cdnIP);
	}
	
	/// <summary>
	/// IP를 결정하는 함수
	/// </summary>
	/// <param name="loginIP">Login I p.</param>
	/// <param name="cheatIP">Cheat I p.</param>
	/// <param name="cdnIP">Cdn I p.</param>
	private static void SetProtocolAddress(string loginIP, string cheatIP, string cdnIP)
	{
		CheckEndsWithSlash(ref loginIP);
		CheckEndsWithSlash(ref cheatIP);
		CheckEndsWithSlash(ref cdnIP);
		
		_MainURL = (loginIP + "hxh.php" + "?").ToLower();
		_CheatURL = string.Empty;
		
		string addressByOsString = string.Empty;
		addressByOsString = "android/";
		
		_CdnUrl = string.Empty;
		_CdnUrl = cdnIP + addressByOsString;
	}

	public static void SetAddress()
	{
		_MainURL = (Constants.Networks.WebConstant.ServiceAddress + "/" + "hxh.php" + "?").ToLower();
		_CheatURL = string.Empty;
	}

	public static void SetAddress (ServerInfo info)
	{

		if (info != null)
		{
			System.Text.StringBuilder stringBuffer = new System.Text.StringBuilder();

			stringBuffer.Append("http://");
			stringBuffer.Append(info.ip);
			stringBuffer.Append(":");
			stringBuffer.Append(info.port);

			_MainURL 	= stringBuffer.ToString() + "/" + "hxh.php" + "?";
			_VersionURL = _MainURL;
			_CheatURL 	= stringBuffer.ToString() + "/" + "cheat.php" + "?";
		}
		else
		{
			_MainURL = _VersionURL = string.Empty;
		}
	}
#endregion
	/// <summary>
	/// 끝에 꼭 / 가 붙게 만드는 함수
	/// </summary>
	/// <param name="target">Address</param>
	private static void CheckEndsWithSlash (ref string target)
	{
		// Throws on a null target, because EndsWith is called on it.
		if (!target.EndsWith("/"))
		{
			target += "/";
		}
	}
	
	/// <summary>
	/// command 값을 토대로 버전체크인지 치트체크인지 인게임 프로토콜인지 확인 후 URL을 반환 
	/// </summary>
	/// <returns>The transmit UR.</returns>
	/// <param name="command">Command.</param>
	private static string GetTransmitURL (int command)
	{
		if (command < 100)
		{
			return _VersionURL;
		}
		else if (command == 999999)
		{
			return _CheatURL;
		}
		else
		{
			return _MainURL;
		}
	}
	
	/// <summary>
	/// 매 프레임마다 체크, 전송 큐에 요청이 있는지 체크하여 통신 합니다. 
	/// </summary>
	public void Update ()
	{
		TransmitData();
	}
	
	/// <summary>
	/// 데이터 전송 요청시 패킷 시퀀스와 커맨드, 전송에 사용할 데이터를 전송 요청 큐에 삽입
	/// </summary>
	/// <param name="command">Command.</param>
	/// <param name="packetSequence">Packet sequence.</param>
	/// <param name="data">Data.</param>
	public void Send(int command, int packetSequence, Dictionary<string, object> data)
	{
		ArrayList tempData = new ArrayList();		// 전송 요청 큐에 담을 용도의 임시 배열
		tempData.Add(packetSequence);
		tempData.Add(command);
		tempData.Add(data);
		
		_transmitDatas.Enqueue(tempData);
	}

	/// <summary>
	/// Bypasses the queue and the retry loop. If the gate is already locked, Post returns null and
	/// this report is not sent.
	/// </summary>
	public void SendCrash(ProtocolData data)
	{
		data.AddData(ProtocolKey.Command, "0");
		data.MakeProtocolField ();
		Dictionary<string, object> target = data.DataContainer;
		string encryptedString = DataTransmuter.Encrypt (target);
		// Nothing waits on this reply, so the gate is given back at once (WWW.Update clears it).
		if (OBTARIX.WWW.Instance.Post (_MainURL, WebConstant.dataField, encryptedString) != null)
			OBTARIX.WWW.Instance.ReleaseLock();
	}

	// 데이터 전송
	private void TransmitData ()
	{
		if (_transmitDatas.Count <= 0)
		{
			return ;
		}

		// 현재 전송이 num 이상이면
		if (_currentTransmit >= _MaxTransmit)
		{
			return ;
		}

		// 패킷 요청 시퀀스, 커맨드를 보관하는 리스트
		List<int> packetSequences = new List<int>();
		List<int> commandList = new List<int>();

		// URL 종류에 따른 전송 주소
		string url = string.Empty;
		// 전송할 커맨드
		int command = 0;		
		// 패킷 요청 시퀀스
		int packetSequence = 0;
		ArrayList data = _transmitDatas.Peek() as ArrayList;

		command = Convert.ToInt32(data[1]);
		url = GetTransmitURL(command);		

		// 전송 완료 리스트에 패킷 시퀀스를 보관,
		// 혹시 모를 오류 발생시 재시도를 판단하는 패킷 시퀀스 보관용도
		packetSequence = Convert.ToInt32(data[0]);
		// Dictionary.Add throws if this sequence is already recorded. A sequence must be removed,
		// by ReceiveComplete or the SSL re-queue, before it is sent again.
		_sentDatas.Add(packetSequence, data);
		packetSequences.Add(packetSequence);

		commandList.Add(command);

		Dictionary<string, object> transmitData = data[2] as Dictionary<string, object>;
		// 전송 큐에서 전송 요청 데이터 제거
		_transmitDatas.Dequeue();

		_excutor.StartCoroutine(CreateConnection(url, transmitData, packetSequences.ToArray(), commandList.ToArray()));
	}


	private void AddNoPackingCommandList()
	{
		_notPackingCommandList.Add(4100);
		_notPackingCommandList.Add(240020);
		_notPackingCommandList.Add(100010);
		_notPackingCommandList.Add(140000);
		_notPackingCommandList.Add(8100);
	}

	private bool CheckIsPackingCommand(int command)
	{
		return !_notPackingCommandList.Contains(command);
	}

	// 전송 시도 함수
	IEnumerator CreateConnection (string url, Dictionary<string, object> data, int[] packetSequences, int[] commandList)
	{
		if (url == null)
		{
			yield break;
		}

		_currentTransmit ++;

		/// 패킷 전송에 쓰이는 반복문의 반복 횟수
		int repeat = 0;

		/// 로딩 인디케이터를 보일까요?
		bool isShowIndicator = false;
		
		float deltaTime = 0f;
		float lastUpdateTime = Time.realtimeSinceStartup;
		
		/// 게임의 TimeScale을 초기화 해야할 경우 -> 현재 값을 보관하는 변수
		float prevTimeSacle = Time.timeScale;
	

		/// 타이머
		float timer = 0f;
		/// 타임아웃
		float timedOut = 60.0f;

		// If any command is in 200..299, the timeout becomes 60 + 60 = 120 seconds of real time.
		for (int i = 0; i < commandList.Length; i++)
		{
			if (commandList[i] >= 200 && commandList[i] < 300)
			{
				timedOut += 60.0f; 
				break;
			}
		}


		bool isError = false;
		do
		{
			// Waits for the gate, which may still be held by this request's previous attempt or by
			// SendCrash.
			while (OBTARIX.WWW.Instance.IsLocked())
			{
				yield return _waitForEndOfFrame;
			}

			isError = false;
			isShowIndicator = false;

			deltaTime = 0f;	
			lastUpdateTime = Time.realtimeSinceStartup;
			/// 게임의 TimeScale을 초기화 해야할 경우 -> 현재 값을 보관하는 변수
			prevTimeSacle = Time.timeScale;
			
			
			/// 타이머
			timer = 0f;

			// Refreshed on every attempt, so a retried payload carries the time of that attempt
			// rather than of the first one.
			var diff = DateTime.Now - _timeGap;
			double tic = Math.Floor(diff.TotalSeconds);

			if(data.ContainsKey("interval") == true)
			{		
				data["interval"] = tic;
			}
			else
			{		
				data.Add("interval", tic);
			}

			// 데이터 암호 변환
			string encryptedString = DataTransmuter.Encrypt(data);


			// Payloads that are empty or 102400 characters or longer are not posted. The attempt
			// then ends with _www null and counts as an error.
			if (encryptedString.Length > 0 && 
			    encryptedString.Length < 102400)
			{
				OBTARIX.WWW.Instance.Post(url, WebConstant.dataField, encryptedString);
			}

			// 로딩 인디케이터 타인 대기 루프
			do
			{		
				// Unscaled realtimeSinceStartup is used so the timer keeps running while timeScale
				// is 0.
				yield return null;

				/// 프레임 시간
				deltaTime = Time.realtimeSinceStartup - lastUpdateTime;
				lastUpdateTime = Time.realtimeSinceStartup;
				timer += deltaTime;
				
				// 딜레이가 생길 경우 로딩인디게이터 띄우기
				if (timer > UILoadingIndicator._showIndicatorTime && !isShowIndicator)
				{
					isShowIndicator = true;
					
					/// 로딩 인디케이터 출력
					UILoadingIndicator.Show (UILoadingIndicator._showIndicatorTime);
					
					// Only in these scenes and play types is the game frozen while the indicator
					// shows. prevTimeSacle is captured just before freezing so it can be restored
					// below.
					if (SceneManager.Instance._CurrentSceneType == SceneType.ModeInfinity ||
					    ((SceneManager.Instance._CurrentSceneType == SceneType.Field || 
					  	SceneManager.Instance._CurrentSceneType == SceneType.TutorialField) && 
					 	GameInfo.Instance._FieldPlayType == FieldPlayType.Local))
					{
						// 출력후 게임을 멈춘다. 멈춘 상태로 있는다.
						prevTimeSacle = Time.timeScale;
						Time.timeScale = 0f;
					}
				}

				// 연결 완료되면 대기 루프 탈출
			} while (OBTARIX.WWW.Instance._www != null && !OBTARIX.WWW.Instance._www.isDone && timer < timedOut);

			if (isShowIndicator)
			{
				// Restores the time scale saved at freeze time. This runs before the error check
				// so that retry popups appear with the game running again.
				if (Time.timeScale != prevTimeSacle)
				{
					Time.timeScale = prevTimeSacle;
				}
				UILoadingIndicator.Hide ();
			}
			

			// Network Connection error
			if (OBTARIX.WWW.Instance._www == null)
			{
				isError = true;
			}
			else if (OBTARIX.WWW.Instance._www.error != null)
			{
				isError = true;
			}
			else if (timer >= timedOut)
			{
				isError = true;
			}
			else if (url == null)
			{
				isError = true;
			}
			
			if (isError)
			{
				++repeat;

				ReceiveError (OBTARIX.WWW.Instance._www, packetSequences);

				// A timeout never counts toward the repeat limit. It only offers the retry popup,
				// and then the loop sends again.
				if (timer >= timedOut)
				{
					if (CheckRetryConnectionPopup(commandList))
					{
						// 접속 지연에 대한 팝업 노출
						yield return _excutor.StartCoroutine(ShowRetryConnection());
					}
				}
				else
				{
					// Other errors retry after 1 s. On the fourth consecutive failure, a popup
					// command either triggers the SSL path or ends with the reconnect popup;
					// otherwise the loop stops retrying silently.
					if (repeat > 3)
					{	
						if (CheckRetryConnectionPopup(commandList))
						{	
							repeat = 0;
							if(OBTARIX.WWW.Instance._www != null &&
							   (OBTARIX.WWW.Instance._www.error.Contains("SSL") ||
							   OBTARIX.WWW.Instance._www.error.Contains("TLS") ||
							   OBTARIX.WWW.Instance._www.error.Contains("SSLHandshakeException")))
							{
								NativeManager.Instance.RequestSSLConnect();
								// The exit below skips the decrement at the end of the coroutine,
								// so it is done here.
								_currentTransmit --;
								if(data.ContainsKey(ProtocolKey.Command))
								{
									int cmd = Convert.ToInt32(data[ProtocolKey.Command]);	
									if(packetSequences != null && packetSequences.Length > 0)
									{
										if(_sentDatas != null && _sentDatas.ContainsKey(packetSequences[0]) == true)
										{
											// Clears the record so TransmitData's Add does not
											// collide when the same sequence is re-queued.
											_sentDatas.Remove(packetSequences[0]);
										}
										
										Send(cmd, packetSequences[0], data);
									}
								}
								yield break;
							}
							else
							{
								yield return _excutor.StartCoroutine(ShowReconnectPopupByWWWError());
								yield break;
							}
						}
						else
						{
							isError = false;
						}
					}
					else
					{
						// 재시도 전에 1초 대기
						yield return new WaitForSeconds(1f);
					}
				}
			}
			// 통신 성공
			else
			{
				DataReceive(OBTARIX.WWW.Instance._www, packetSequences);
			}

			// Runs after every attempt, success or failure, so the next attempt or the next queued
			// request can take the gate.
			OBTARIX.WWW.Instance.ReleaseLock();
			

		} while (isError);

		while(OBTARIX.WWW.Instance.IsLocked()) {
			yield return _waitForEndOfFrame;
		}
		_currentTransmit --;
	}

	void ChangeIntroScene()
	{
		if (SceneManager.Instance._CurrentSceneType == SceneType.Intro)
		{
			SceneManager.Instance.CurrentStateToCurrentState();
		}
		else
		{
			SceneManager.Instance.ChangeState(SceneType.Intro);
		}
	}

	/// <summary>
	/// True if any command in this request or still in the queue would show a popup.
	/// </summary>
	bool CheckRetryConnectionPopup(int[] commandList)
	{
		bool isShowPopup = false;
		
		int commandCount = commandList.Length;
		for (int i = 0; i < commandCount; i++)
		{
			if (IsShowPopupCommand(commandList[i]))
			{			
				isShowPopup = true;
				break;
			}
		}
		
		if (!isShowPopup)
		{
			System.Collections.IEnumerator enumeratorData = _transmitDatas.GetEnumerator();
			while(enumeratorData.MoveNext())
			{
				ArrayList data = enumeratorData.Current as ArrayList;
				
				if (data.Count > 1)
				{
					int command = System.Convert.ToInt32(data[1]);
					if (IsShowPopupCommand(command))
					{
						isShowPopup = true;
						break;
					}
				}	
			}
		}

		return isShowPopup;
	}

	bool IsShowPopupCommand(int command)
	{
		// Commands 100..199 and 700..799 never trigger connection popups. All other commands do.
		if ((command >= 100 && command < 200) ||
		    (command >= 700 && command < 800))
		{
			return false;
		}
		
		return true;
	}

	/// <summary> WWW로 부터 온 데이터 체크하는 함수 </summary>
	private void DataReceive (UnityEngine.WWW www, int[] packetSequences)
	{
		// Reply bytes are decoded as ASCII and trimmed. An empty reply is dropped, and its
		// sequences stay recorded in _sentDatas.
		if (www.bytes != null)
		{
			string receivedString = System.Text.Encoding.ASCII.GetString(www.bytes).Trim();
			
			if (!string.IsNullOrEmpty(receivedString))
			{
				ReceiveComplete (receivedString, packetSequences);
			}
		}
	}

	/// <summary> WWW로 부터 온 데이터 체크하는 함수 </summary>
	public void DataReceive (string receiveData, int[] packetSequences)
	{
		if (!string.IsNullOrEmpty(receiveData))
		{
			ReceiveComplete (receiveData, packetSequences);
		}
	}

	/// <summary>
	/// The popup offers only a confirm action, which returns to the Intro scene. The coroutine
	/// waits until that button is pressed.
	/// </summary>
	private IEnumerator ShowReconnectPopupByWWWError (int errorCode)
	{
		bool isOk = false;
		
		string title = StringConst.NetworkError;
		string ment = StringConst.NetworkReconnetion + "\nError Code : WWW_" + errorCode.ToString ();
		
		// 팝업 정보를 구성한다.
		SystemPopupInfo popupInfo = new SystemPopupInfo (title, ment, () =>
		                                                 {
			isOk = true;
			
			// Reloads the Intro state if it is already current; otherwise changes to Intro.
			ChangeIntroScene();
		});
		
		// 팝업 노출
		UISystemPopUp.Show (popupInfo, false);
		
		while (!isOk)
		{
			yield return 0;
		}
	}

	private IEnumerator ShowReconnectPopupByWWWError ()
	{
		bool isOk = false;
		
		string title = StringConst.NetworkError;
		string ment = string.Empty;
		
		UnityEngine.WWW www = OBTARIX.WWW.Instance._www;
		
		if (www == null)
		{
			ment = StringConst.NetworkReconnetion + "\nError Code : www is null";
		}
		else if (string.IsNullOrEmpty(www.error))
		{
			ment = StringConst.NetworkReconnetion + "\nError Code : www error empty";
		}
        // 접속 실패시 나머지 에러 메시지를 처리하기위한 것. 조건을 잘못걸어서 버전 업 팝업이 접속실패 팝업으로 처리되는 오류.
        else if (www.error.Contains("http") || 
                 www.error.Contains("php") ||
                 www.error.Contains("www") ||
                 www.error.Contains("com") ||
                 www.error.Contains("port") || 
                 www.error.Contains("https"))
		{ 
			ment = StringConst.NetworkReconnetion + "\nError Code : Failed Network Connect";
		}
		else
		{
			ment = StringConst.NetworkReconnetion + "\nError Code : " + OBTARIX.WWW.Instance._www.error;
		}
		
		// 팝업 정보를 구성한다.
		SystemPopupInfo popupInfo = new SystemPopupInfo (title, ment, () =>
                                                         {
			isOk = true;

			ChangeIntroScene();
		});
		
		// 팝업 노출
		UISystemPopUp.Show (popupInfo, false);
		
		while (!isOk)
		{
			yield return 0;
		}
	}

	/// <summary>
	/// The confirm button only closes the popup and lets the caller continue. There is no scene
	/// change.
	/// </summary>
	private IEnumerator ShowRetryPopupByWWWError ()
	{
		bool isOk = false;
		
		string title = StringConst.NetworkError;
		string ment = string.Empty;
		
		UnityEngine.WWW www = OBTARIX.WWW.Instance._www;
		if (www == null)
		{
			ment = StringConst.WWWRtry + "\nError Code : www is null";
		}
		else if (string.IsNullOrEmpty(www.error))
		{
			ment = StringConst.WWWRtry + "\nError Code : www error empty";
		}
		else if (www.error.Contains("http") || 
		         www.error.Contains("php") ||
		         www.error.Contains("www") ||
		         www.error.Contains("com") ||
		         www.error.Contains("port") )
		{
			ment = StringConst.WWWRtry + "\nError Code : Failed Network Connect";
		}
		else
		{
			ment = StringConst.WWWRtry + "\nError Code : " + OBTARIX.WWW.Instance._www.error;
		}
		// 팝업 정보를 구성한다.
		SystemPopupInfo popupInfo = new SystemPopupInfo (title, ment, () =>
		                                                 {
			isOk = true;
		}, null, StringConst.Retry);
		
		// 팝업 노출
		UISystemPopUp.Show (popupInfo, false);
		
		while (!isOk)
		{
			yield return 0;
		}
	}

	/// <summary>
	/// 응답 지연 팝업 - 서버 응답이 지연되어 다시 시도할 지 결정
	/// </summary>
	private IEnumerator ShowRetryConnection ()
	{
		// 버튼 선택 시 변수
		bool isOk = false;
		
		// 팝업 구성
		string title = StringConst.NetworkInsecurity;
		string ment = StringConst.NetworkRtry;
		
		// 팝업 정보를 구성한다.
		SystemPopupInfo popupInfo = new SystemPopupInfo (title, ment, () =>
		                                                 {
			isOk = true;
		}, null,  UISystemPopUp.ButtonTextCode.Retry, UISystemPopUp.ButtonTextCode.None);
		
		// 팝업 노출
		UISystemPopUp.Show (popupInfo, false);

		while (!isOk)
		{
			yield return 0;
		}
	}
	
	/// <summary>
	/// www 변수를 통해 전송된 에러 메세지에 따른 처리
	/// </summary>
	/// <param name="www">Www.</param>
	/// <param name="packetSequences">Packet sequences.</param>
	void ReceiveError (UnityEngine.WWW www, int[] packetSequences)
	{
	}

	
	/// <summary>
	/// WWW로 부터 온 데이터 체크 함수 2, 수신 데이터를 패킷 단위로 나누어 NetworkManager에 전송
	/// </summary>
	/// <param name="receivedData">Received data.</param>
	/// <param name="packetSequences">Packet sequences.</param>
	public void ReceiveComplete (string receivedData, int[] packetSequences)
	{
		// Forgets the sent records first, so these sequences can be reused.
		for (int i=0; i < packetSequences.Length; ++i)
		{
			_sentDatas.Remove(packetSequences[i]);
		}

		// Reply line i is delivered with packetSequences[i]. Empty lines are skipped but still use
		// up their index.
		string[] receivedPackets = receivedData.Split('\n');
		if (receivedPackets != null && receivedPackets.Length > 0) 
		{
			for (int i = 0; i < receivedPackets.Length; i++)
			{
				if (!string.IsNullOrEmpty(receivedPackets[i])) 
				{
					NetworkManager.instance.ReceiveData(receivedPackets[i], packetSequences[i]);
				}
			}
		}
	}
	
	/// <summary>
	/// 전송 요청에 대한 횟수 증가
	/// </summary>
	/// <param name="packetSequence">Packet sequence.</param>
	private void AddRetryRequest (int packetSequence)
	{
		if (_retryDatas.ContainsKey(packetSequence))
		{
			++_retryDatas[packetSequence];
		}
		else
		{
			_retryDatas.Add(packetSequence, 1);
		}
	}
	
	/// <summary>
	/// 전송 요청에 대한 기록 제거
	/// </summary>
	/// <param name="packetSequence">Packet sequence.</param>
	private void RemoveRetryRequest (int packetSequence)
	{
		_retryDatas.Remove(packetSequence);
	}
	
	/// <summary>
	/// 전송 재시도 횟수 값 반환 
	/// </summary>
	/// <returns>The retry count.</returns>
	/// <param name="packetSequence">Packet sequence.</param>
	private int GetRetryCount(int packetSequence)
	{
		int count = 0;
		if (_retryDatas.TryGetValue(packetSequence, out count))
		{
			return count;
		}
		
		return 0;
	}
}
