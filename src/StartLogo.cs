/*
 * Runs the startup logo sequence and settles the UI language. Start fixes the physics step at 0.02
 * s, which also sets how often this FixedUpdate and the animated sprite's FixedUpdate run, then
 * plays the logo sound and picks the language. FixedUpdate moves through numbered phases: activate
 * the BI animation, wait for it to end, fade it out, then disable this object and start the lobby
 * music.
 */
using UnityEngine;
using UnityEngine.iOS;

public class StartLogo : MonoBehaviour
{
	public UISprite						sprite_KaKao;
	public UITexture					texture_FenretoBackground;
	public FenretoBI					m_Fenreto1;
	
	private float						m_startTime;
	private bool						m_bShowingKakao;
	private bool						m_bShowingFenreto				= true;
	private int							m_nFenretoLogoIndex			= 1;
    
    private readonly SystemLanguage LANGUAGE_DEFAULT = SystemLanguage.English;



	private void Start()
	{
		m_startTime								= Time.time;
		m_bShowingKakao							= false;
		m_bShowingFenreto						= true;


        Time.fixedDeltaTime                     = 0.02f;
		SoundManager.PlayFenretoSound();

        this.SetLanguage();
	}

    private void SetLanguage()
    {
        // With no saved value, the device language is used if its enum name appears in
        // Localization.knownLanguages, otherwise English is used, and the choice is saved before
        // being applied.
        string strlanguage = DataManager.GetData_String( Panel_MainSetting.KEY_SETTING_LANGUAGE );
        if ( null == strlanguage )
        {
            SystemLanguage sl = Application.systemLanguage;

            bool isKnownLanguage = false;
            foreach ( string item in Localization.knownLanguages )
            {
                if ( item.Equals( sl.ToString() ) )
                {
                    isKnownLanguage = true;
                    break;
                }
            }

            if ( !isKnownLanguage )
            {
                sl = LANGUAGE_DEFAULT;
            }


            DataManager.PutData_String( Panel_MainSetting.KEY_SETTING_LANGUAGE, sl.ToString() );
            DataManager.Save();

            CommonDataCenter.SetLanguage( sl.ToString() );
        }
        else
        {
            CommonDataCenter.SetLanguage( strlanguage );
        }
    }

	private void FixedUpdate()
	{		
		if ( m_bShowingFenreto )
		{
			// Fades the background in at three alpha units per second (0.06 per 0.02 s step) and
			// switches to phase 1 after 0.3 s; because the next check is a separate if, phase 1
			// also runs in the same step.
			if ( m_nFenretoLogoIndex == 0 )
			{
				if ( Time.time - m_startTime > 0.3f )
				{
					m_startTime = Time.time;
					m_nFenretoLogoIndex = 1;
				}

				texture_FenretoBackground.alpha += Time.fixedDeltaTime * 3;
			}

			// Waits for FenretoBI to set isEnd, then starts a 0.5 second fade-out.
			if ( m_nFenretoLogoIndex == 1 )
			{
				texture_FenretoBackground.alpha = 1;

				if ( !m_Fenreto1.gameObject.activeSelf )
				{
					m_Fenreto1.gameObject.SetActive( true );
				}                

				if ( m_Fenreto1.isEnd == true )
				{
					m_nFenretoLogoIndex = 2;

					m_startTime = Time.time;
				}
			}
			else if ( m_nFenretoLogoIndex == 2 )
			{
				if ( Time.time - m_startTime < 0.5f )
				{
					// The fade is linear: 0.25 s into the phase gives alpha 1 − 0.25 / 0.5 = 0.5.
					m_Fenreto1.SetAlpha( 1 - ( Time.time - m_startTime ) / 0.5f );
				}
				else
				{
					m_bShowingFenreto = false;
					// Disabling the object stops this FixedUpdate, so the lobby music starts only
					// once.
					gameObject.SetActive( false );

                    SoundManager.StartBGMLobby();
				}
			}
		}
		else if ( m_bShowingKakao )
		{
			// Reached only while the Fenreto logo is not showing; after 0.5 seconds the Kakao
			// sprite is hidden and the Fenreto logo takes over.
			if( Time.time - m_startTime > 0.5f )
			{
				sprite_KaKao.gameObject.SetActive( false );
				m_bShowingKakao			= false;
				m_bShowingFenreto		= true;
				m_startTime				= Time.time;
			}
		}
	}
}
