using UnityEngine;

/// <summary>
/// A group of buttons of which one is selected at a time: a tap on a button of the group selects
/// it. The selected one is shown disabled, the others normal.
/// </summary>
public class RadioButton : MonoBehaviour
{
	public UIButton[] buttons = new UIButton[0];

	/// <summary>
	/// Takes the buttons under this object into the group.
	/// </summary>
	public void InitButtons()
	{
		foreach (UIButton button in GetComponentsInChildren<UIButton>(true))
		{
			AddButton(button);
		}
	}

	public void AddButton(UIButton button)
	{
		if (System.Array.IndexOf(buttons, button) >= 0) return;

		System.Array.Resize(ref buttons, buttons.Length + 1);
		buttons[buttons.Length - 1] = button;
		EventDelegate.Add(button.onClick, () => SelectButton(button));
	}

	public virtual void SelectButton(UIButton select_button)
	{
		DeactiveAllButton();
		select_button.SetState(UIButtonColor.State.Disabled, true);
	}

	public virtual void SetButton(int index)
	{
		SelectButton(buttons[index]);
	}

	public virtual void DeactiveAllButton()
	{
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].SetState(UIButtonColor.State.Normal, true);
		}
	}
}
