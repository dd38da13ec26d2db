/*
 * Shows a popup either instantly or with a grow-in animation driven by Update, and keeps an
 * optional blur sprite hidden until the popup reaches full size. show sets the scale to 0.1 and
 * raises a flag. Each frame, Update enlarges the scale until it reaches 1, then clamps it, shows
 * the blur and sends the end callback. Callbacks are method names delivered with SendMessage to a
 * target object, which defaults to the parent.
 */
using UnityEngine;

public class PopupAnimation : MonoBehaviour {
    public UISprite sprite_Background_Blur;
    protected GameObject startAnimCallbackTarget = null;
    protected string startAnimCallbackFunc = null;
    protected GameObject endAnimCallbackTarget = null;
    protected string endAnimCallbackFunc = null;
    protected bool needShowAnimation = false;

    private void Start() {
    }

    protected virtual void Update() {
        // 점점커지게
        if (needShowAnimation) {
            Vector3 tScale = gameObject.transform.localScale;
            // Growth is 4 units per second of smoothed frame time. At 60 fps a step is about
            // 0.067, so going from 0.1 to 1 takes about 14 frames.
            float size = Time.smoothDeltaTime * 4;
            gameObject.transform.localScale = new Vector3(tScale.x + size, tScale.y + size, tScale.z + size);
            if (gameObject.transform.localScale.x >= 1.0f) {
                gameObject.transform.localScale = new Vector3(1, 1, 1);
                needShowAnimation = false;
                if (sprite_Background_Blur != null) {
                    sprite_Background_Blur.gameObject.SetActive(true);
                }
                // The end message goes out only after the scale is clamped to 1 and the flag is
                // cleared, so this fires once per show.
                if (endAnimCallbackFunc != null) endAnimCallbackTarget.SendMessage(endAnimCallbackFunc);
            }
        }
    }

    /// <summary>
    /// 팝업 보여주기
    /// </summary>
    public virtual void showNoAnimation() {
        // Clearing the flag stops any grow-in already in progress, leaving the current scale as it
        // is.
        needShowAnimation = false;
        gameObject.SetActive(true);
    }

    public virtual void show() {
        needShowAnimation = true;
        if (startAnimCallbackFunc != null) startAnimCallbackTarget.SendMessage(startAnimCallbackFunc);
        gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        if (sprite_Background_Blur != null) {
            sprite_Background_Blur.gameObject.SetActive(false);
        }
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 팝업 닫기
    /// </summary>
    public void hide() {
        gameObject.SetActive(false);
    }

    virtual protected void OnBtn_Close() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        hide();
    }

    public void setStartAnimCallback(string callback, GameObject target = null) {
        startAnimCallbackFunc = callback;
        if (target == null) {
            // When no target is given, the popup's transform must have a parent, because the
            // parent's GameObject becomes the message receiver.
            startAnimCallbackTarget = gameObject.transform.parent.gameObject;
        }
        else {
            startAnimCallbackTarget = target;
        }
    }

    public void setEndAnimCallback(string callback, GameObject target = null) {
        endAnimCallbackFunc = callback;
        if (target == null) {
            endAnimCallbackTarget = gameObject.transform.parent.gameObject;
        }
        else {
            endAnimCallbackTarget = target;
        }
    }
}
