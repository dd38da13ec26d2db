/*
 * A tutorial question popup. Initialize stores the panel name, the text and two optional
 * callbacks. Each button plays the click sound, runs its callback, and then removes the panel by
 * the stored name. PopupManager's Escape handling presses the cancel button.
 */
using UnityEngine;

public class Popup_AskTutorial : MonoBehaviour {

  public UILabel contentLabel;

  private System.Action m_confrimFunc = null;
  private System.Action m_cancelFunc = null;

  private string m_panelName = string.Empty;


  public void Initialize(string panelName, string content, System.Action confirmFunc, System.Action cancelFunc) {
    m_panelName = panelName;

    contentLabel.text = content;

    m_confrimFunc = confirmFunc;
    m_cancelFunc = cancelFunc;
  }

    

  public void OnButton_Confirm() {
    SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

    if (m_confrimFunc != null)
      m_confrimFunc();

    PanelManager.RemovePanel(m_panelName);

  }

  public void OnButton_Cancel() {
    SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

    // Cancel is the path Escape takes, so a cancel callback also runs on that key.
    if (m_cancelFunc != null)
      m_cancelFunc();

    PanelManager.RemovePanel(m_panelName);

  }


}
