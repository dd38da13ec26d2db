using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Executes events every physics step while the left mouse button is held on this collider.
/// </summary>
public class OnPressingEvent : MonoBehaviour
{
    /// <summary>
    /// Delegates run on every physics step while the press is held, so they fire at the fixed-step
    /// rate, not once per press.
    /// </summary>
    public List<EventDelegate>  Event_Pressing;
    private bool isTouch = false;
    // Update keeps a press made in a frame with no physics step for the next step.
    private bool isPressed = false;

    void Update()
    {
        if (Input.GetMouseButtonDown(0)) isPressed = true;
    }

	// 마우스 클릭시 Holding 처리
    void FixedUpdate()
    {
        if (UICamera.currentCamera == null) return;
        
        // A press starts holding only if any raycast hit, including ones behind other colliders,
        // is this object's collider.
        if (isPressed || Input.GetMouseButtonDown(0))
        {
            isPressed = false;
            Ray ray = UICamera.currentCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] hitInfo = Physics.RaycastAll(ray, Mathf.Infinity);

            foreach (RaycastHit hit in hitInfo)
            {
                if (hit.collider == null) continue;

                if (hit.collider == gameObject.collider)
                {
                    isTouch = true;
                }
            }
        }
        
        // Releasing anywhere stops the hold, even off the collider.
        if (!Input.GetMouseButton(0))
        {
            isTouch = false;
        }

        if (isTouch)
        {
            if(Event_Pressing != null)
                EventDelegate.Execute(Event_Pressing);
        }
    }
}
