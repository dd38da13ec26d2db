/*
 * Shows the stage result screen. SetData stores the server's result packet and hides the content.
 * InitStageResult fills in the title, the experience, the mission stars and the clear or failed
 * state, and saves vs-mode steps to a stored list. ChildProductionEnd then starts the star reveal,
 * which Update plays one star per half second before showing the buttons. Replay and OK hand off
 * the experience calculation and hide the panel, and the bot-data buttons end the stage game with
 * or without saved bot info.
 */
using UnityEngine;
using System.Collections.Generic;

using Shared;
using LitJson;

/// <summary>
/// Returned by the mission info: the number of stars to reveal and whether the stage was cleared.
/// </summary>
public class StageResultState
{
	public int starTotalCount;
	public bool isClear;
}
public class InGameUI_StageResult : MonoBehaviour
{
	public GameObject ObjContent;

	public UISprite 	sprite_StageState;

	public GameObject 	stageState_Clear;
	public GameObject 	stageState_Failed;

	public GameObject[] starObjs;

	public UILabel text_StageTitle;

	public InGameUI_ResultLevelProduction resultLevel;
	public StageReesult_MissionInfo missionInfo;

	public GameObject[] btnObj;

	public TweenRotation tremorTween;

	public UILabel[] labelTexts;

	/// <summary>
	/// These are the exit button x in the tutorial, then the replay and exit x values otherwise.
	/// </summary>
	float[] btnPositions = {-67f, -168f, 32f};

	StageResultState resultState;

	/// <summary>
	/// Keeps a second replay press from restarting the game again.
	/// </summary>
	bool is_replay_pressed = false;

	/// <summary>
	/// Set at the end of InitStageResult and cleared once the stars finish; OnEnable reads it to
	/// move the mission info to its next production.
	/// </summary>
	bool isInitResult = false;
	bool isProduction;
	bool isTutorial;

	int starCount;
	int currentStarCount;
	
	float fTimeDelta = 0f;

	JALMETEC_PACKET.SC_StageModeShotResult _packet;
	[SerializeField]
	public SavePlayDataBox savePlayDataBox;

	string currentLanguage = string.Empty;

	void OnEnable()
	{
		// Labels are re-localized only when the language has changed since the last enable, in
		// replay-then-exit order.
		if (Localization.language.CompareTo(currentLanguage) != 0)
		{
			currentLanguage = Localization.language;
			
			string[] labelString = new string[]
			{
				Localization.Get("SCOREBOARD_BUTTON_AGAIN"),
				Localization.Get("INGAME_EXITGAME_EXIT")
			};
			
			for (int i = 0; i < labelTexts.Length; ++i)
			{
				labelTexts[i].text = labelString[i];
			}
		}

		is_replay_pressed = false;
		isProduction = false;

		btnObj[0].SetActive(false);
		btnObj[1].SetActive(false);

		for (int i = 0; i < starObjs.Length; ++i)
		{
			starObjs[i].SetActive(false);
		}

		if (isInitResult == true) {
			missionInfo.NextProduction ();
		}
	}
	
	void Update()
	{
		if (isProduction == true && resultState!=null)
		{
			if (starCount > 0)
			{
				// With 3 stars, stars 0, 1 and 2 appear at 0.5, 1.0 and 1.5 s, and the frame after
				// the count reaches 0 shows the buttons.
				fTimeDelta += Time.deltaTime;

				if (fTimeDelta >= 0.5f)
				{
					fTimeDelta = 0;
					starCount--;
					
					starObjs[currentStarCount].SetActive(true);

                    currentStarCount++;
					
					return;
				}
			}
			else
			{
				isProduction = false;
				isInitResult = false;
				currentStarCount = 0;
				
				// In the tutorial the replay button stays hidden and exit moves to -67; otherwise
				// replay sits at -168 and exit at 32.
				btnObj[0].SetActive(!isTutorial);
				btnObj[1].SetActive(true);

				if (isTutorial)
				{
					Vector3 position = btnObj[1].transform.localPosition;
					position.x = btnPositions[0];
					btnObj[1].transform.localPosition = position;
				}
				else
				{
					Vector3 position = btnObj[0].transform.localPosition;
					position.x = btnPositions[1];
					btnObj[0].transform.localPosition = position;

					position = btnObj[1].transform.localPosition;
					position.x = btnPositions[2];
					btnObj[1].transform.localPosition = position;
				}

			}
		}
	}
	public void SetData(JALMETEC_PACKET.SC_StageModeShotResult packet)
	{
		_packet = packet;
		ObjContent.SetActive(false);
		// When bot data is being edited, the save box opens, using the current game ID as its step
		// index.
		if (CommonDataCenter.isEditingBotData)
		{
			savePlayDataBox.SetStepIndex((int)CommonDataCenter.Provider.CurrentGameID());
			savePlayDataBox.gameObject.SetActive(true);
		}
	}

	public void InitStageResult()
	{
		// Without a stored packet, SetData has not run and nothing is shown.
		if (_packet == null)
		{
			return;
		}
		savePlayDataBox.gameObject.SetActive(CommonDataCenter.isEditingBotData);

		ObjContent.SetActive(true);
		int themeCode = CommonDataCenter.Provider.GetThemeCode();
		
		StageThemeInfo themeInfo = ThreadSafeSingleton<Global_StageTable>.Instance.GetThemeInfo(themeCode);

		if(themeInfo == null)
		{
			return;
		}

		long gameID = CommonDataCenter.Provider.CurrentGameID();
		// The game ID's thousands digit picks the difficulty, and the tens and hundreds digits
		// give the step; e.g. 12345 gives difficulty 2 ("Normal") and step 34.
		int diffType = (int)(gameID / 1000) % 10;
		int stepIndex = (int)(gameID / 10) % 100;

		string[] diffString = { string.Empty, "Easy", "Normal", "Hard" };

		// Difficulty digits 4 to 9 fall outside the name table, so the title leaves out the
		// difficulty.
		if (diffType < diffString.Length)
		{
			text_StageTitle.text = string.Format("[ffff00]{0}[ffffff] / {1} / STEP {2}", Localization.Get(themeInfo.name_key), diffString[diffType], stepIndex);
		}
		else
		{
			text_StageTitle.text = string.Format("[ffff00]{0}[ffffff] / STEP {1}", Localization.Get(themeInfo.name_key), stepIndex);
		}

		resultLevel.SetData(CommonDataCenter.m_userInfo.gameNick, _packet.bonus_exp);



		resultState = null;
		resultState = missionInfo.InitMissionInfo((int)gameID, _packet.missionProgress);

		starCount = resultState.starTotalCount;

		if (_packet.mission_complete)	// 클리어
		{
			sprite_StageState.spriteName = "ob_21";
			
			stageState_Clear.SetActive(true);
			stageState_Failed.SetActive(false);
		}
		else
		{
			sprite_StageState.spriteName = "ob_21_g";
			stageState_Failed.SetActive(true);
			stageState_Clear.SetActive(false);
		}

		GameManager.instance.ShotPredictor.Deactivate( false );
		int step = CommonDataCenter.m_GlobalStageModeData.game_idx;

		StageStepInfo stepInfo = Shared.ThreadSafeSingleton<Global_StageTable>.Instance.GetStepInfo(step);
		if( stepInfo != null ) //테스트 서버에서 튜토리얼 넘어갈 시, 공통데이터에 알맞는 json정보가 없음. 처음 해보는 vs 모드인지 기록.
		{
			isTutorial = stepInfo.isTutorial;

			if( stepInfo.baseInfo.vsMode > 0 )
			{
				List<int> vs_list = null;

				// The stored value is a JSON list of the vs-mode steps already played; it is
				// written and saved only when this step is new.
				string json = DataManager.GetData_String( "VS_MODE_CHECK", null );

				if( json == null ) // 처음 한 경우
				{
					vs_list = new List<int>();
					vs_list.Add( step );

					json = LitJson.JsonMapper.ToJson( vs_list );

					DataManager.PutData_String( "VS_MODE_CHECK", json );
					DataManager.Save();
				}
				else // 파싱해서 확인
				{
					vs_list = LitJson.JsonMapper.ToObject<List<int>>( json );
					
					if( vs_list.Contains( step ) == false )
					{
						vs_list.Add( step );
						
						json = LitJson.JsonMapper.ToJson( vs_list );
						
						DataManager.PutData_String( "VS_MODE_CHECK", json );
						DataManager.Save();
					}
				}
			}
		}



		isInitResult = true;
	}

	public void ChildProductionEnd()
	{
		// This starts both the star reveal in Update and the level production.
		isProduction = true;

		resultLevel.ProductionStart();
	}

	public void TremorProduction()
	{
		tremorTween.ResetToBeginning();
		tremorTween.enabled = true;
		tremorTween.PlayForward();
	}

	public void OnClick_Replay()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		if (is_replay_pressed == false)
		{
			LoadingPanelManager.ShowTransparent("InGame_Popup_ExitGame");

			GameManager.on_replay_loading_panel = true;
			// The flag is set before the callbacks run, so a repeat press that arrives during them
			// is ignored.
			is_replay_pressed = true;
		
			InGameUIGlobal.instance.ReStartBtnCallback();
			resultLevel.SetCalcExpValue();

			gameObject.SetActive(false); 
		}
	}

	public void OnClick_OK()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Hide();	
	}

	public void Hide()
	{
		resultLevel.SetCalcExpValue();
		gameObject.SetActive(false);
	}

	public void OnBtn_SaveBotData()
	{
		var botData = savePlayDataBox.SaveBotInfoList;

		// A null list leaves the box open and sends nothing.
		if (botData != null)
		{
			savePlayDataBox.gameObject.SetActive(false);

			GameManager.instance.SendPK_CS_END_STAGE_GAME(_packet, botData);
		}
	}

	public void OnBtn_CancelSavingBotData()
	{
		savePlayDataBox.gameObject.SetActive(false);
		// Cancelling still ends the stage game, just without bot data.
		GameManager.instance.SendPK_CS_END_STAGE_GAME(_packet);
	}
}
