/*
 * Holds the UI sprites for skill-point and perfect-shot display. The object starts hidden, both
 * Show methods only hide it again, and the SetActive methods toggle the sprites' enabled flags
 * directly.
 */
using UnityEngine;

public class Sprite_SkillPointUp : MonoBehaviour 
{
    public UISprite[] Sprite_SkillPoint;
    public UISprite Sprite_Sp;
    public UISprite Sprite_Perfect;
    public int total_skillPoint;

	// Use this for initialization
	void Start () 
	{
        this.gameObject.SetActive(false);
	}

	
	// Update is called once per frame
	void Update () 
	{
	}

    public void ShowShotSkillPoint(int sp)
    {
        this.gameObject.SetActive(false);
    }

    public void ShowSkillPoint(int sp)
    {
        this.gameObject.SetActive(false);
    }

    public void SetActiveSkillPoint(bool active)
    {
        // Every entry of Sprite_SkillPoint must be assigned, since each one is dereferenced.
        for (int i = 0; i < Sprite_SkillPoint.Length; i++)
        {
            Sprite_SkillPoint[i].enabled = active;
        }
        Sprite_Sp.enabled = active;
    }

    public void SetActivePerfectShot(bool active)
    {
        Sprite_Perfect.enabled = active;
    }
}
