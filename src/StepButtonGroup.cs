/*
 * Keeps a group of step buttons exclusive. Selecting one, either by button or by position in
 * buttons, first deselects every Btn_Step in the group and then selects the chosen one. Buttons
 * without a Btn_Step component are skipped.
 */
using UnityEngine;

public class StepButtonGroup : RadioButton
{
    void Awake()
    {
        InitButtons();
    }

    public override void SelectButton(UIButton select_button)
    {
        DeactiveAllButton();

        Btn_Step target = select_button.GetComponent<Btn_Step>();
        if (target != null)
            target.SelectButton();
    }

    public override void SetButton(int index)
    {
        DeactiveAllButton();

        Btn_Step target = buttons[index].GetComponent<Btn_Step>();
        if (target != null)
            target.SelectButton();
    }

    public override void DeactiveAllButton()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            Btn_Step target = buttons[i].GetComponent<Btn_Step>();

            if (target != null)
                target.DeselectButton();
        }
    }
}
