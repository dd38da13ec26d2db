/*
 * Runs the startup patch as a state machine that compares each asset category with stored versions
 * and downloads outdated items one at a time. OnEnter queues the entered category's mismatched
 * items, OnUpdate requests one whenever none is in flight and advances when the queue drains, and
 * ResourceDownloadSuccess releases the in-flight item. RESOURCE_START records the start time and
 * leaves READY, whose exit counts all pending items for the progress label; END logs the elapsed
 * time. The order is TABLE, READY, CLUB, BALL, BAG, COSTUME, CHARACTER, ANIMATION, then IMAGE and
 * GROUND on a local-area network only, then SOUND and END.
 */
using Shared;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResourceDownloadManager : StateMachine<eResourceDownloadManagerState, eResourceDownloadManagerMessage>
{
	/// <summary>
	/// One queued download: an item index with an optional club detail type, a resource name for
	/// name-based groups, or a course hole. Unused fields keep their defaults, so name-based
	/// entries have index 0.
	/// </summary>
	private class DownloadResource
	{
		public int resource_index;
		public ICourseHoleInfo holeinfo;
		public string resource_string;

		public eClubDetailType club_detail_type;

		public DownloadResource(int resource_index_in, eClubDetailType club_model_type_in=eClubDetailType.MAX)
		{
			this.resource_index = resource_index_in;
			this.club_detail_type = club_model_type_in;
		}

		public DownloadResource(string resource_string_in)
		{
			this.resource_string = resource_string_in;
		}

		public DownloadResource(ICourseHoleInfo holeinfo_in)
		{
			// Integer division reduces the combined value to the course index when HoleNum is
			// below 10: course 3, hole 7 gives (30 + 7) / 10 = 3, while hole 12 gives 42 / 10 = 4.
			this.resource_index = (holeinfo_in.CourseIndex * 10 + holeinfo_in.HoleNum) / 10;
			this.holeinfo = holeinfo_in;
		}
	}

	public UILabel			Label_State;
	public UILabel			Label_DownloadPercent;
	public UISlider			Slider_Percent;
	public LoadingUI_Tip	LoadingTip;

	/// <summary>
	/// Indexed by casting the state enum, so the 13 slots must cover every state value; OnLocalize
	/// fills it.
	/// </summary>
	private	string[]	strStateMesage				= new string[13];

	private float		deltaTime;
	/// <summary>
	/// Position in the one-second trailing-character animation of the state message; 0 means the
	/// next tick drops the last character.
	/// </summary>
	private int			messageStateCount;
	/// <summary>
	/// Last state seen by the message animation; a mismatch makes the next tick show the full
	/// message and restart the cycle.
	/// </summary>
	private int			checkState;
	/// <summary>
	/// The total is the number of items counted as pending when READY exits, and the current count
	/// is the number of items started so far; together they drive the "current / total" label and
	/// the slider.
	/// </summary>
	private int			totalDownloadCount;
	private int			currentDownloadCount;

	private System.Text.StringBuilder	sb			= new System.Text.StringBuilder();
	
	/// <summary>
	/// Set to UtcNow on RESOURCE_START; END subtracts it to log the patch duration in whole
	/// seconds.
	/// </summary>
	private System.DateTime	timePacth = new System.DateTime();
	
	/// <summary>
	/// Filled by OnEnter for the current category and drained one entry at a time by OnUpdate.
	/// m_currentDownloadResource is the entry in flight, and null means a new request may start.
	/// </summary>
	private Queue<DownloadResource>	m_keyQueue	= new Queue<DownloadResource>();
	private DownloadResource		m_currentDownloadResource;
	private List<string>			m_MapCheckList = new List<string>();
	
	/// <summary>
	/// Extraction progress for the image zip. It grows by frame time and is capped at 1, so it
	/// fills over about one second and is averaged with the download progress.
	/// </summary>
	private float extractRate;
	private bool isExtract;

	/// <summary>
	/// Loading tips are shown only when more than this many downloads are pending.
	/// </summary>
	private readonly int SHOW_LOADING_TIP_COUNT = 10;

	#region : IfElse 구문 제거용
	private readonly string strFormatDownloadPercent = "{0:n0}%";
	
	#endregion

	private void Start()
	{
		// TABLE waits for the tables to finish loading before moving to READY.
		Initialize( eResourceDownloadManagerState.TABLE );
		this.isExtract = false;
		this.isNetworkDisconnected = false;
		this.OnLocalize();
	}

	private void OnDestroy()
	{
	}

	/// <summary>
	/// Public so the localized texts can be reloaded; the label picks up new text on the next state
	/// entry or one-second tick.
	/// </summary>
	public void OnLocalize()
	{
		strStateMesage[ (int)eResourceDownloadManagerState.INIT			]	= Localization.Get("LOGIN_DESC_LOADING_INIT");
		strStateMesage[ (int)eResourceDownloadManagerState.TABLE		]	= Localization.Get("LOGIN_DESC_LOADING_TABLE");
		strStateMesage[ (int)eResourceDownloadManagerState.READY		]	= Localization.Get("LOGIN_DESC_LOADING_READY");
		strStateMesage[ (int)eResourceDownloadManagerState.CLUB			]	= Localization.Get("LOGIN_DESC_LOADING_CLUB");
		strStateMesage[ (int)eResourceDownloadManagerState.BALL			]	= Localization.Get("LOGIN_DESC_LOADING_BALL");
		strStateMesage[ (int)eResourceDownloadManagerState.BAG			]	= Localization.Get("LOGIN_DESC_LOADING_BAG");
		strStateMesage[ (int)eResourceDownloadManagerState.COSTUME		]	= Localization.Get("LOGIN_DESC_LOADING_COSTUME");
		strStateMesage[ (int)eResourceDownloadManagerState.CHARACTER	]	= Localization.Get("LOGIN_DESC_LOADING_CHAR");
		strStateMesage[ (int)eResourceDownloadManagerState.IMAGE		]	= Localization.Get("LOGIN_DESC_LOADING_IMAGE");
		strStateMesage[ (int)eResourceDownloadManagerState.GROUND		]	= Localization.Get("LOGIN_DESC_LOADING_GROUND");
		strStateMesage[ (int)eResourceDownloadManagerState.SOUND		]	= Localization.Get("LOGIN_DESC_LOADING_SOUND");
        strStateMesage[ (int)eResourceDownloadManagerState.ANIMATION ] = Localization.Get( "LOGIN_DESC_LOADING_ANIMATION" );
		strStateMesage[ (int)eResourceDownloadManagerState.END			]	= Localization.Get("LOGIN_DESC_LOADING_END");
	}

	/// <summary>
	/// Resets the message animation and shows the state's message at once, then queues the
	/// downloads for the entered category; OnUpdate issues the actual requests.
	/// </summary>
	protected override void OnEnter( eResourceDownloadManagerState state )
	{
		this.messageStateCount			= 0;
		this.Label_DownloadPercent.text = string.Empty;
		
		#region : IfElse 구문 제거
		this.sb.Length					= 0;
		this.sb.Append(this.strStateMesage[(int)state]);

		this.Label_State.text = sb.ToString();
		#endregion

		switch ( state )
		{
			#region [Step00] : 게임이 처음 시작했을때
			case eResourceDownloadManagerState.TABLE:
			{
				this.Label_DownloadPercent.text = string.Empty;
				// The loading tip stays hidden until OnExit for READY decides whether enough
				// downloads are pending.
				this.LoadingTip.gameObject.SetActive(false);
			}	break;
			#endregion
	#region [Step01] : 드라이버
			case eResourceDownloadManagerState.CLUB:
			{
			
				// Items not currently on sale are skipped, and only those whose stored version
				// does not match are queued; CheckTotalDownloadCount applies the same filter so
				// the totals agree.
				foreach( var varData in Global_BaseClubItemTable.GetAllInfos() )
				{
					// 미판매 상품 제외
					if (!ShopProductTable.CheckSalesItem(varData.Key))
						continue;


					if ( ResourceManager.RequestVersionMatch(varData.Key, eClubModelType.MAX) == false )
					{
						m_keyQueue.Enqueue( new DownloadResource(varData.Key) );
					}

					
				}
			}	break;
			#endregion

			#region [Step02] : 볼
			case eResourceDownloadManagerState.BALL:
			{
			
				foreach( var varData in Global_BallItemTable.GetAllInfos() )
				{

					// 미판매 상품 제외
					if (!ShopProductTable.CheckSalesItem(varData.Key))
						continue;


					if ( ResourceManager.RequestVersionMatch(varData.Key, eClubModelType.MAX) == false )
					{
						m_keyQueue.Enqueue( new DownloadResource(varData.Key) );
					}
				}
			}	break;
			#endregion

			#region [Step03] : 백
			// Nothing is queued here, so the first update after entry moves straight on to
			// COSTUME.
			case eResourceDownloadManagerState.BAG:
			{
			}   break;
			#endregion
			
			#region [Step04] : 의상
			case eResourceDownloadManagerState.COSTUME:
			{
			
				foreach( var varData in Global_ClothesItemTable.GetAllItemInfo() )
				{
					if( ResourceManager.RequestVersionMatch(varData.Key, eClubModelType.MAX) == false )
					{
						m_keyQueue.Enqueue( new DownloadResource(varData.Key) );
					}
				}

				// Beauty items are queued by item_index taken from the value, not the key.
				// OnUpdate sends indices of type CLUBSET to the beauty request and all others to
				// the clothes request.
				foreach ( var varData in Global_BeautyItemTable.GetAllItemInfo() )
				{
					if ( ResourceManager.RequestVersionMatch(varData.Value.item_index, eClubModelType.MAX) == false )
					{
						m_keyQueue.Enqueue( new DownloadResource(varData.Value.item_index) );
					}
				}
			}   break;
			#endregion

			#region [Step05] : 캐릭터
			case eResourceDownloadManagerState.CHARACTER:
			{
			
				foreach( KeyValuePair<int, BaseCharacterInfo> varData in CharacterTable.GetAllInfos() )
				{
					if( ResourceManager.RequestVersionMatch(varData.Key, eClubModelType.MAX) == false )
					{
						m_keyQueue.Enqueue( new DownloadResource(varData.Key) );
					}
				}
				

			}	break;
			#endregion
			#region [Step06] : 캐릭터 인게임에니메이션
			case eResourceDownloadManagerState.ANIMATION:
			{
                // The two animation sets are queued by name, so their entries have resource_index
                // 0.
                if( ResourceManager.RequestVersionMatch( "FemaleCharacterAni", eResourceGroup.CharacterAni ) == false )
                {
                    m_keyQueue.Enqueue( new DownloadResource( "FemaleCharacterAni" ) );
                }

                if ( ResourceManager.RequestVersionMatch( "MaleCharacterAni", eResourceGroup.CharacterAni ) == false )
                {
                    m_keyQueue.Enqueue( new DownloadResource( "MaleCharacterAni" ) );
                }
			}	break;
			#endregion
			#region [Step07] : 이미지
			case eResourceDownloadManagerState.IMAGE:
			{
				// Only a missing image folder queues the image archive; isExtract makes OnUpdate
				// request the zip file and extract it after the download.
				if( !DataManager.ExistsDirectory("resource/image/") )
				{
					this.isExtract = true;
					this.extractRate = 0f;
					m_keyQueue.Enqueue( new DownloadResource("image") );
				}
				
			}	break;
			#endregion

			#region [Step08] : 맵
			case eResourceDownloadManagerState.GROUND:
			{
				// Nothing is queued on entry, so GROUND passes on to SOUND at the next update.
				m_MapCheckList.Clear();
			}	break;
			#endregion

			#region [Step09] : 사운드
			case eResourceDownloadManagerState.SOUND:
			{
                // If the sound bundle is not loaded yet, its download is requested and the
                // response starts an asynchronous bundle load that OnUpdate polls. Otherwise the
                // state jumps straight to END.
                if ( !SoundBundle.isLoaded() )
                {
                    ResourceManager.RequestResource_SoundBundle( "SoundBundle", res => ResourceResponse_Sound( res ) );
                    
                }
                else
                {
                    this.SetState( eResourceDownloadManagerState.END );
                }
			}	break;
			#endregion

			#region [Step10] : 엔드
			case eResourceDownloadManagerState.END:
			{
				// Deactivating the object stops further updates. The patch time is whole seconds
				// since RESOURCE_START, so a start 95.6 s earlier logs 95.
				gameObject.SetActive(false);

				FenretoLog.LOG_ACCOUNT_PATCHEND log = new FenretoLog.LOG_ACCOUNT_PATCHEND();
				log.PatchTime = (int) (System.DateTime.UtcNow - timePacth).TotalSeconds;
				FenretoLogManager.Instance.SendLog_ACCOUNT_PATCH_END(log);

			}	break;
			#endregion
		}
	}

    /// <summary>
    /// Pending asset bundle load for sound; ResourceResponse_Sound sets it, and it is cleared once
    /// OnUpdate loads the sounds.
    /// </summary>
    private AssetBundleCreateRequest m_abcr;

    private void ResourceResponse_Sound( ResourceResponse res )
    {
        m_abcr = SoundLoader.LoadSoundRequest_Compressed( res.data );
    }

	/// <summary>
	/// Counting happens when READY is left, which RESOURCE_START triggers by switching to CLUB, so
	/// the totals exist before the first item is dequeued.
	/// </summary>
	protected override void OnExit( eResourceDownloadManagerState state )
	{
		switch( state )
		{
			case eResourceDownloadManagerState.READY:
			{
				CheckTotalDownloadCount();
				// With 11 or more pending items the tips are reset and shown; with 10 or fewer
				// they stay hidden.
				if ( totalDownloadCount > SHOW_LOADING_TIP_COUNT )
				{
					LoadingTip.InitLoadingTip();
                    LoadingTip.InitTipImg();
					LoadingTip.gameObject.SetActive(true);
				}
			}	break;
		}
	}

	/// <summary>
	/// Recomputes both counters from zero, using the same conditions the OnEnter cases use to queue
	/// items, plus one item each for a missing image folder and an unloaded sound bundle.
	/// </summary>
	private void CheckTotalDownloadCount()
	{
	
		this.currentDownloadCount	= 0;
		this.totalDownloadCount		= 0;
        

		foreach( var varData in Global_BaseClubItemTable.GetAllInfos() )
		{

			// 미판매 상품 제외
			if (!ShopProductTable.CheckSalesItem(varData.Key))
				continue;


			if ( !ResourceManager.RequestVersionMatch(varData.Key, eClubModelType.MAX) )
			{
				totalDownloadCount++;
			}
		}
		
		foreach( var varData in Global_BallItemTable.GetAllInfos() )
		{

			// 미판매 상품 제외
			if (!ShopProductTable.CheckSalesItem(varData.Key))
				continue;

			if ( !ResourceManager.RequestVersionMatch(varData.Key, eClubModelType.MAX) )
			{
				totalDownloadCount++;
			}
		}
		foreach( var varData in Global_ClothesItemTable.GetAllItemInfo() )
		{
			if( !ResourceManager.RequestVersionMatch(varData.Key, eClubModelType.MAX) )
			{
				totalDownloadCount++;
			}
		}
		foreach ( var varData in Global_BeautyItemTable.GetAllItemInfo() )
		{
			if( !ResourceManager.RequestVersionMatch(varData.Value.item_index, eClubModelType.MAX) )
			{
				totalDownloadCount++;
			}
		}
		
		foreach( var varData in CharacterTable.GetAllInfos() )
		{
			if( ResourceManager.RequestVersionMatch(varData.Key, eClubModelType.MAX) == false )
			{
				this.totalDownloadCount++;
			}
		}

		if( ResourceManager.RequestVersionMatch( "FemaleCharacterAni", eResourceGroup.CharacterAni ) == false )
		{
			this.totalDownloadCount++;
		}

		if( ResourceManager.RequestVersionMatch("MaleCharacterAni",eResourceGroup.CharacterAni ) == false)
		{
			this.totalDownloadCount++;
		}

		if ( !DataManager.ExistsDirectory("resource/image/") )
		{
			this.totalDownloadCount++;
		}

        
        if ( !SoundBundle.isLoaded() )
        {
            this.totalDownloadCount++;
        }
	}
	
	/// <summary>
	/// Clears the in-flight entry only when the response index equals its resource_index. Any other
	/// response leaves it set, so the current state keeps polling progress and starts nothing new.
	/// </summary>
	private void ResourceDownloadSuccess( ResourceResponse rr )
	{
		if ( m_currentDownloadResource != null && this.m_currentDownloadResource.resource_index == rr.index )
		{
			
			// The zip lands at resource/image.zip under the save directory and is unpacked into
			// resource/image/ before the entry is released.
			if ( this.isExtract  &&  this.m_currentDownloadResource.resource_string == "image" )
			{
				string s1 = DataManager.GetSaveDirectory(false) + "/resource/image.zip";
				string s2 = DataManager.GetSaveDirectory(false) + "/resource/image/";
				ExtractZipFile.Run(s1, s2);


			}
			this.isExtract = false;
			this.m_currentDownloadResource = null;
		}
	}

	/// <summary>
	/// Set by RESOURCE_NETWORK_DISCONNECTED; from then on OnUpdate returns at once, and the patch
	/// stops where it is.
	/// </summary>
	private bool isNetworkDisconnected;

	/// <summary>
	/// Each frame this animates the state message, advances the current category's queue, then
	/// writes the progress label and slider.
	/// </summary>
	protected override void OnUpdate()
	{
		if (isNetworkDisconnected)
			return;

		eResourceDownloadManagerState state = GetState();

		// Relies on the enum's numeric order: only states from TABLE up to, but not including, END
		// animate, once per second of accumulated frame time.
		if ( (int)state >= (int)eResourceDownloadManagerState.TABLE && (int)state < (int)eResourceDownloadManagerState.END )
		{
			this.deltaTime += Time.deltaTime;
			if ( this.deltaTime >= 1.0f )
			{
				this.deltaTime = 0.0f;
				
				sb.Length = 0;

				// For a 10-character message the cycle is full, then 9 characters, then 8, then
				// full again, one step per second; messages of 3 characters or fewer are always
				// shown whole.
				if ( this.checkState == (int)state )
				{
					if ( strStateMesage[ (int)state ].Length > 3 )
					{
						if ( this.messageStateCount == 0 )
						{
							this.messageStateCount	= strStateMesage[ (int)state ].Length - 1;
							sb.Append( strStateMesage[ (int)state ].Remove(this.messageStateCount) );
						}
						else
						{
							if ( this.messageStateCount > (strStateMesage[ (int)state ].Length-2) )
							{
								this.messageStateCount--;
								sb.Append( strStateMesage[ (int)state ].Remove(this.messageStateCount) );
							}
							else
							{
								this.messageStateCount	= 0;
								sb.Append( strStateMesage[ (int)state ] );
							}
						}
					}
					else
					{
						this.messageStateCount	= 0;
						sb.Append( strStateMesage[ (int)state ] );
					}
				}
				else
				{
					// The first tick in a new state shows the full message and records the state,
					// so trimming starts one second later.
					this.checkState = (int)state;
					sb.Append( strStateMesage[ (int)state ] );
				}
			}
		}

		float percent = 0;

		switch ( state )
		{
			#region [State00] : 테이블
			case eResourceDownloadManagerState.TABLE:
			{
				this.Label_DownloadPercent.text = string.Empty;
				// READY itself has no update case and is left only through RESOURCE_START.
				if ( TableLoader.IsInitialized() == true )
				{
					SetState( eResourceDownloadManagerState.READY );
				}
			}	break;
			#endregion

			#region Step01 : 드라이버
			case eResourceDownloadManagerState.CLUB:
			{
				// Starting a request returns early and skips the label update for that frame; the
				// counter rises when a request starts, not when it finishes.
				if( m_currentDownloadResource == null && m_keyQueue.Count > 0 )
				{
					percent = 0.0f;
					m_currentDownloadResource = m_keyQueue.Dequeue();
					this.currentDownloadCount++;
					ResourceManager.RequestResource_Club( m_currentDownloadResource.resource_index, m_currentDownloadResource.club_detail_type, m => ResourceDownloadSuccess(m) );
					return;
				}
				else if( m_currentDownloadResource == null && m_keyQueue.Count == 0 )
				{
					// The queue is drained and nothing is in flight, so garbage is collected and
					// the state moves to the next category.
					System.GC.Collect();
					SetState( eResourceDownloadManagerState.BALL );
					return;
				}
				else if( m_currentDownloadResource != null )
				{
					// Club progress is keyed by index and detail type together, matching how the
					// entry was requested.
					var key = new KeyValuePair<int, eClubDetailType>( m_currentDownloadResource.resource_index, m_currentDownloadResource.club_detail_type );

					percent = ResourceManager.GetClubProgress( key );
				}
			}	break;
			#endregion

			#region Step02 : 볼
			case eResourceDownloadManagerState.BALL:
			{
				if( m_currentDownloadResource == null && m_keyQueue.Count > 0 )
				{
					percent = 0.0f;
					m_currentDownloadResource = m_keyQueue.Dequeue();
					this.currentDownloadCount++;
					ResourceManager.RequestResource_Ball( m_currentDownloadResource.resource_index, m => ResourceDownloadSuccess(m) );
					return;
				}
				else if( m_currentDownloadResource == null && m_keyQueue.Count == 0 )
				{
					System.GC.Collect();
					SetState( eResourceDownloadManagerState.BAG );
					return;
				}
				else if( m_currentDownloadResource != null )
				{
					percent = ResourceManager.GetBallProgress( m_currentDownloadResource.resource_index );
				}
			}	break;
			#endregion

			#region Step03 : 백
			case eResourceDownloadManagerState.BAG:
			{
				if( m_currentDownloadResource == null && m_keyQueue.Count > 0 )
				{
					percent = 0.0f;
					m_currentDownloadResource = m_keyQueue.Dequeue();
					this.currentDownloadCount++;
					ResourceManager.RequestResource_Bag( m_currentDownloadResource.resource_index, m => ResourceDownloadSuccess(m) );
					return;
				}
				else if( m_currentDownloadResource == null && m_keyQueue.Count == 0 )
				{
					System.GC.Collect();
					SetState( eResourceDownloadManagerState.COSTUME );
					return;
				}
				else if( m_currentDownloadResource != null )
				{
					percent = ResourceManager.GetBagProgress( m_currentDownloadResource.resource_index );
				}
			}	break;
			#endregion

			#region Step04 : 의상
			case eResourceDownloadManagerState.COSTUME:
			{
				if( m_currentDownloadResource == null && m_keyQueue.Count > 0 )
				{
					percent = 0.0f;
					m_currentDownloadResource = m_keyQueue.Dequeue();
					this.currentDownloadCount++;

					if ( IndexSystem.GetType( m_currentDownloadResource.resource_index ) == IndexSystem.eIndexType.CLUBSET )
					{
						ResourceManager.RequestResource_Beauty( m_currentDownloadResource.resource_index, res => ResourceDownloadSuccess(res) );
					}
					else
					{
					
						ResourceManager.RequestResource_Clothes( m_currentDownloadResource.resource_index, m => ResourceDownloadSuccess(m) );
					}
					return;
				}
				else if( m_currentDownloadResource == null && m_keyQueue.Count == 0 )
				{
					System.GC.Collect();
					SetState( eResourceDownloadManagerState.CHARACTER );
					return;
				}
				else if( m_currentDownloadResource != null )
				{
					percent = ResourceManager.GetClothesProgress( m_currentDownloadResource.resource_index );
				}
			}	break;
			#endregion

			#region Step05 : 캐릭터
			case eResourceDownloadManagerState.CHARACTER:
			{
				if( m_currentDownloadResource == null && m_keyQueue.Count > 0 )
				{
					percent = 0.0f;
					m_currentDownloadResource = m_keyQueue.Dequeue();
					this.currentDownloadCount++;
					ResourceManager.RequestResource_Character( m_currentDownloadResource.resource_index, m => ResourceDownloadSuccess(m) );
					return;
				}
				else if( m_currentDownloadResource == null && m_keyQueue.Count == 0 )
				{
					System.GC.Collect();
					SetState( eResourceDownloadManagerState.ANIMATION );
					return;
				}
				else if( m_currentDownloadResource != null )
				{
					percent = ResourceManager.GetCharacterProgress( m_currentDownloadResource.resource_index );
				}
			}	break;
			#endregion
			
			#region Step06 : 캐릭터애니메이션
			case eResourceDownloadManagerState.ANIMATION:
			{
				if( m_currentDownloadResource == null && m_keyQueue.Count > 0 )
				{
					percent = 0.0f;
					m_currentDownloadResource = m_keyQueue.Dequeue();
					this.currentDownloadCount++;
					ResourceManager.RequestResource_CharAnimation( m_currentDownloadResource.resource_string, m => ResourceDownloadSuccess(m) );
					return;
				}
				else if( m_currentDownloadResource == null && m_keyQueue.Count == 0 )
				{
					System.GC.Collect();
					// IMAGE and GROUND are entered only on a local-area network; any other
					// reachability skips straight to SOUND.
					if( SingletonComponent<Social_Manager>.Instance.GetNetworkReachability() == NetworkReachability.ReachableViaLocalAreaNetwork )
					{
						SetState(eResourceDownloadManagerState.IMAGE);
					}
					else
					{
						SetState(eResourceDownloadManagerState.SOUND);
					}
					return;
				}
				else if( m_currentDownloadResource != null )
				{
					percent = ResourceManager.GetCharAnimationProgress( m_currentDownloadResource.resource_string );
				}

			}	break;
			#endregion
			#region Step07 : 이미지.
			case eResourceDownloadManagerState.IMAGE:
			{
				if( m_currentDownloadResource == null && m_keyQueue.Count > 0 )
				{
					percent = 0.0f;
					m_currentDownloadResource = m_keyQueue.Dequeue();
					this.currentDownloadCount++;

					if ( this.isExtract )
					{
						ResourceManager.RequestResource_ZipFile( m_currentDownloadResource.resource_string, m => ResourceDownloadSuccess(m) );
					}
					else
					{
						ResourceManager.RequestResource_Image( m_currentDownloadResource.resource_string, m => ResourceDownloadSuccess(m) );
					}
					return;
				}
				else if( m_currentDownloadResource == null && m_keyQueue.Count == 0 )
				{
					System.GC.Collect();
					SetState( eResourceDownloadManagerState.GROUND );
					return;
				}
				else if( m_currentDownloadResource != null )
				{
					if ( this.isExtract )
					{
						// Extraction progress is simulated from elapsed time: with the zip 60%
						// downloaded and 0.5 s elapsed, percent is (0.6 + 0.5) / 2 = 0.55.
						this.extractRate += Time.deltaTime;
						if ( this.extractRate >= 1.0f )
						{
							this.extractRate = 1.0f;
						}
						
						percent = (ResourceManager.GetZipFileProgress( m_currentDownloadResource.resource_string ) + this.extractRate) / 2.0f;
					}
					else
					{
						percent = ResourceManager.GetImageProgress( m_currentDownloadResource.resource_string );
					}
				}
			}	break;
			#endregion

			#region Step08 : 맵
			case eResourceDownloadManagerState.GROUND:
			{
				if( m_currentDownloadResource == null && m_keyQueue.Count > 0 )
				{
					percent = 0.0f;
					m_currentDownloadResource = m_keyQueue.Dequeue();
					this.currentDownloadCount++;
					ResourceManager.RequestResource_Ground( m_currentDownloadResource.resource_index, m => ResourceDownloadSuccess(m) );
					return;
				}
				else if( m_currentDownloadResource == null && m_keyQueue.Count == 0 )
				{
					System.GC.Collect();
					SetState( eResourceDownloadManagerState.SOUND );
					return;
				}
				else if( m_currentDownloadResource != null )
				{
					// Ground entries need holeinfo, which only the hole-info constructor sets.
					percent = ResourceManager.GetGroundProgress( m_currentDownloadResource.holeinfo.CourseIndex, m_currentDownloadResource.holeinfo.HoleNum );
				}
			}	break;
			#endregion

			#region Step09 : 사운드.
			case eResourceDownloadManagerState.SOUND:
			{
                // SOUND finishes only after the asynchronous bundle load reports done; the sounds
                // are registered, the request is dropped and unused assets are freed before END.
                if ( m_abcr != null && m_abcr.isDone )
                {
                    ++currentDownloadCount;

                    SoundLoader.LoadSound( m_abcr );

                    m_abcr = null;

                    System.GC.Collect();
                    Resources.UnloadUnusedAssets();

                    SetState( eResourceDownloadManagerState.END );

                    break;
                }
			}	break;
			#endregion
		}

		// TABLE and SOUND show the plain message with a full slider and no percent, so the item
		// count is not displayed in those states.
		if ( state == eResourceDownloadManagerState.TABLE || state == eResourceDownloadManagerState.SOUND )
		{
			this.Label_State.text			= this.strStateMesage[(int)state];
			this.Label_DownloadPercent.text = string.Empty;
			this.Slider_Percent.value		= 1.0f;
			percent = 1;
		}
		else
		{
			// Other states show "message (current / total)": 3 of 8 gives (int)(0.375 × 100) = 37
			// for "37%" and a slider value of 0.375. The message comes from sb, which is rebuilt
			// once a second and otherwise keeps its last text.
			this.Label_State.text = string.Format("{0:G} ({1:G} / {2:G})", sb.ToString(), this.currentDownloadCount, this.totalDownloadCount);

			// With no pending items the label shows 100%, and the division by zero is avoided.
			if ( this.totalDownloadCount == 0 )
			{
				this.Label_DownloadPercent.text = "100%";
				percent = 100;
			}
			else
			{
				this.Label_DownloadPercent.text = string.Format(this.strFormatDownloadPercent, (int)(((float)this.currentDownloadCount/(float)this.totalDownloadCount) * 100));
				percent = (float)this.currentDownloadCount/(float)this.totalDownloadCount;
			}

			this.Slider_Percent.value = percent;
		}
	}

	#region 메세지 정의.
	/// <summary>
	/// RESOURCE_START logs the patch start, records the start time and begins the download sequence
	/// at CLUB.
	/// </summary>
	protected override void OnMessage( eResourceDownloadManagerMessage message )
	{
		switch ( message )
		{
			case eResourceDownloadManagerMessage.RESOURCE_START:
			{
				FenretoLog.LOG_ACCOUNT_PATCHSTART log = new FenretoLog.LOG_ACCOUNT_PATCHSTART();
				FenretoLogManager.Instance.SendLog_ACCOUNT_PATCH_START(log);
				
				this.timePacth = System.DateTime.UtcNow;
				
				SetState( eResourceDownloadManagerState.CLUB );
			}	break;

			case eResourceDownloadManagerMessage.RESOURCE_NETWORK_DISCONNECTED:
			{
				this.isNetworkDisconnected = true;
			}	break;
		}
	}
	#endregion
}
