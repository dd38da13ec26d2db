using UnityEngine;

/// <summary>
/// The "looking for a match" popup of the PVP lobby; it is closed once a match starts or fails.
/// </summary>
public class PVP_Popup_Match : MonoBehaviour
{
}
