using UnityEngine;

/// <summary>
/// Login notice pop-up: the notice text and a confirm button that runs the callback and closes, as Popup1.
/// </summary>
public class Popup_Notice : Popup1
{
}
