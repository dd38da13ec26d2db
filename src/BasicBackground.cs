/*
 * Builds a resizable nine-piece panel background from three rows of sprites and can add decorative
 * sprites on top. Set_Bg names the nine sprites from a prefix and measures the corner pieces at
 * native size. It then stretches the middle column and row to reach the requested size, lays the
 * pieces edge to edge and moves the panel. Set_Additional_Bg adds one child sprite per Optional_BG
 * entry, sharing the upper row's atlas.
 */
using UnityEngine;
using System.Collections.Generic;

public class BasicBackground : MonoBehaviour {

	public UISprite[] Bg_Sprite_Upper;
	public UISprite[] Bg_Sprite_Mid;
	public UISprite[] Bg_Sprite_Lower;

	private readonly int OFFSET_WIDTH = 3;
	private readonly int OFFSET_HEIGHT = 3;

	public enum BG_TYPE { BASIC_01_BLUE = 0, BASIC_01_BROWN, BASIC_02_BLUE, BASIC_02_BROWN, };

	public class Optional_BG
	{
		public int type;
		public UIBasicSprite.Type fill_type;

		public int pos_x;
		public int pos_y;

		public int width;
		public int height;

		public Optional_BG(int bg_type, UIBasicSprite.Type sprite_type, int w, int h, int x, int y)
		{
			type = bg_type;
			fill_type = sprite_type;
			width = w;
			height = h;
			pos_x = x;
			pos_y = y;
		}

		/// <summary>
		/// Shorthand for a Simple sprite; Set_Additional_Bg sizes Simple sprites with
		/// MakePixelPerfect, so the width given here is not applied.
		/// </summary>
		public Optional_BG(int bg_type, int w, int x, int y)
		{
			type = bg_type;
			fill_type = UIBasicSprite.Type.Simple;
			width = w;
			height = 0;
			pos_x = x;
			pos_y = y;
		}
	}
	
	public void Set_Bg(int type, string[] sprite_name, int width, int height = 0, int pos_x = 0, int pos_y = 0)
	{
		for(int i=0; i<Bg_Sprite_Upper.Length; ++i)
		{
			// Suffixes are two-digit numbers: with three sprites per row, the names run prefix01
			// to 03 on top, 04 to 06 in the middle and 07 to 09 at the bottom.
			Bg_Sprite_Upper[i].spriteName = sprite_name[type] + string.Format("{0:00}", i+1);
			Bg_Sprite_Mid[i].spriteName = sprite_name[type] + string.Format("{0:00}", i+4);
			Bg_Sprite_Lower[i].spriteName = sprite_name[type] + string.Format("{0:00}", i+7);

			Bg_Sprite_Upper[i].type = UIBasicSprite.Type.Simple;
			Bg_Sprite_Mid[i].type = UIBasicSprite.Type.Simple;
			Bg_Sprite_Lower[i].type = UIBasicSprite.Type.Simple;

			// Native sizes are needed first because the corner widths and heights read next decide
			// how far the middle pieces stretch.
			Bg_Sprite_Upper[i].MakePixelPerfect();
			Bg_Sprite_Mid[i].MakePixelPerfect();
			Bg_Sprite_Lower[i].MakePixelPerfect();
		}

		// sprite 로드
		int default_width = Bg_Sprite_Upper[0].width + Bg_Sprite_Upper[2].width; 
		int default_height = Bg_Sprite_Upper[0].height + Bg_Sprite_Lower[0].height;
		 
		// Requested sizes cover the whole panel; e.g. corners 40 wide each and width 300 give a
		// middle width of 220, while a width of 80 or less keeps the native middle width. height
		// defaults to 0, which keeps the native middle height.
		int deco_width = width > default_width ? (width - default_width) : Bg_Sprite_Mid[1].width;
		int deco_height = height > default_height ?  height - default_height : Bg_Sprite_Mid[0].height;

		Bg_Sprite_Upper[1].type = UIBasicSprite.Type.Tiled;
		for(int i=0; i<Bg_Sprite_Mid.Length; ++i)
		{
			Bg_Sprite_Mid[i].type = UIBasicSprite.Type.Sliced;
		}
		Bg_Sprite_Lower[1].type = UIBasicSprite.Type.Tiled;

		Bg_Sprite_Upper[1].width = deco_width;
		Bg_Sprite_Mid[1].width = deco_width;
		Bg_Sprite_Lower[1].width = deco_width;
		
		for(int i=0; i<Bg_Sprite_Mid.Length; ++i)
		{
			Bg_Sprite_Mid[i].height = deco_height;
		}
		
		for(int i=1; i<Bg_Sprite_Upper.Length; ++i)
		{
			// Each piece is placed at its left neighbour's position plus that neighbour's width,
			// so the widths must be final before this loop.
			Vector3 pos = Bg_Sprite_Upper[i-1].transform.localPosition;
			int w = Bg_Sprite_Upper[i-1].width;
			Bg_Sprite_Upper[i].transform.localPosition =  new Vector3(pos.x + w, pos.y, pos.z);
		}
		
		for(int i=0; i<Bg_Sprite_Mid.Length; ++i)
		{
			Vector3 pos = Bg_Sprite_Upper[i].transform.localPosition;
			int h = Bg_Sprite_Upper[i].height;
			Bg_Sprite_Mid[i].transform.localPosition =  new Vector3(pos.x, pos.y - h, pos.z);
		}
		
		for(int i=0; i<Bg_Sprite_Lower.Length; ++i)
		{
			Vector3 pos = Bg_Sprite_Mid[i].transform.localPosition;
			int h = Bg_Sprite_Mid[i].height;
			Bg_Sprite_Lower[i].transform.localPosition =  new Vector3(pos.x, pos.y - h, pos.z);
		}
		
		transform.localPosition = new Vector3(
			pos_x,
			pos_y,
			transform.localPosition.z
			);

	}
	
	public void Set_Additional_Bg(List<Optional_BG> add_list, string[] add_sprite_name)
	{
		for(int i=0; i<add_list.Count; ++i)
		{
			Optional_BG opt = add_list[i];
			GameObject Temp = new GameObject();

			Temp.transform.parent = this.gameObject.transform;
			Temp.name = add_sprite_name[opt.type];
			Temp.AddComponent<UISprite>();
			Temp.GetComponent<UISprite>().atlas = Bg_Sprite_Upper[0].atlas;
			Temp.GetComponent<UISprite>().spriteName = add_sprite_name[opt.type];
			Temp.GetComponent<UISprite>().pivot = UIWidget.Pivot.TopLeft;
			Temp.GetComponent<UISprite>().type = opt.fill_type;
			Temp.GetComponent<UISprite>().depth = i+1;
			// Subtracting the panel's own offset puts opt.pos_x and opt.pos_y in the same space as
			// Set_Bg's pos_x and pos_y; call this after Set_Bg so that offset is already set.
			Temp.transform.localPosition = new Vector3(opt.pos_x,opt.pos_y, 0) - transform.localPosition;
			if(opt.fill_type == UIBasicSprite.Type.Simple ||
			   opt.fill_type == UIBasicSprite.Type.Filled)
				Temp.GetComponent<UISprite>().MakePixelPerfect();
			else
			{
				Temp.GetComponent<UISprite>().width = opt.width;
				Temp.GetComponent<UISprite>().height = opt.height;
			}
		}
	}
}
