using UnityEngine;
using Shared;

/// <summary>
/// The minimap of the hole: the course image (or the green's, once the ball is on it) with the ball's
/// marker. The course's x/z plane, from the tee, maps to the image's pixels so that the tee and the cup
/// fall on the map's tee and hole pixels; the green map is drawn four times closer round the cup.
/// </summary>
public class MiniMap : MonoBehaviour
{
	public const float GREEN_ZOOM = 4f;

	public GameObject MinimapImgHolder;
	public GameObject MinimapImgObj;
	public GameObject GreenMinimapImgObj;
	public UISprite[] PVPUserPos = new UISprite[4];
	public UISprite Marker;
	public bool is_green_minimap;

	protected int pixel_base_x, pixel_base_y;
	protected int pixel_dest_x, pixel_dest_y;
	protected int pixel_dest_green_x, pixel_dest_green_y;
	protected Matrix4x4 transformMatrix = Matrix4x4.identity;
	protected Matrix4x4 transformMatrix_green = Matrix4x4.identity;

	void Update()
	{
		SetPvpUserPos();
	}

	public void InitMinimapImg()
	{
		LoadCDNImage(CommonDataCenter.Provider.CurrentMapInfo());
	}

	/// <summary>Fits the course to the map's pixels (the image's y runs down).</summary>
	public void SetCoordinate()
	{
		SetPixelBaseXY(CommonDataCenter.Provider.CurrentMapInfo());
		Vector3 world = Ground.HOLECUP_POSITION - Ground.TEE_POSITION;
		Vector2 w = new Vector2(world.x, world.z), p = new Vector2(pixel_dest_x - pixel_base_x, pixel_base_y - pixel_dest_y);
		float scale = w.magnitude > 0f ? p.magnitude / w.magnitude : 1f;
		float angle = (Mathf.Atan2(p.y, p.x) - Mathf.Atan2(w.y, w.x)) * Mathf.Rad2Deg;
		Quaternion rot = Quaternion.Euler(0f, 0f, angle);
		transformMatrix = Matrix4x4.TRS(new Vector3(pixel_base_x, -pixel_base_y, 0f), rot, new Vector3(scale, scale, 1f));
		transformMatrix_green = Matrix4x4.TRS(new Vector3(pixel_dest_green_x, -pixel_dest_green_y, 0f), rot, new Vector3(scale * GREEN_ZOOM, scale * GREEN_ZOOM, 1f));
	}

	/// <summary>The map for where the ball lies.</summary>
	public void SetMinimapImg()
	{
		SetMinimapImg(Ground.IsInGreen(GameManager.shot_start_pos));
	}

	public virtual void SetMinimapImg(bool isGreen)
	{
		is_green_minimap = isGreen;
		if (MinimapImgObj != null)
			MinimapImgObj.SetActive(!isGreen);
		if (GreenMinimapImgObj != null)
			GreenMinimapImgObj.SetActive(isGreen);
		SetMarker(true);
	}

	/// <summary>The ball's marker on the map shown.</summary>
	public void SetMarker(bool show)
	{
		if (Marker == null)
			return;
		Marker.gameObject.SetActive(show);
		Vector3 pos = GameManager.shot_start_pos;
		Vector3 from = is_green_minimap ? Ground.HOLECUP_POSITION : Ground.TEE_POSITION;
		Vector3 plane = new Vector3(pos.x - from.x, pos.z - from.z, -1f);
		Marker.transform.localPosition = (is_green_minimap ? transformMatrix_green : transformMatrix).MultiplyPoint(plane);
	}

	protected virtual void SetPixelBaseXY(GlobalMapInfo map_info)
	{
		pixel_base_x = map_info.teeshotX;
		pixel_base_y = map_info.teeshotY;
		pixel_dest_x = map_info.holeX;
		pixel_dest_y = map_info.holeY;
		pixel_dest_green_x = map_info.greenMapHoleX;
		pixel_dest_green_y = map_info.greenMapHoleY;
	}

	protected virtual void LoadCDNImage(GlobalMapInfo map_info)
	{
		MinimapImgObj = CDNImageDrawer.instance.MakeMinimapObject(map_info.minimapImg, CDNImageDrawer.eMinimapImangeDrawerType.SMALL, MinimapImgHolder, 1);
		GreenMinimapImgObj = CDNImageDrawer.instance.MakeMinimapObject(map_info.greenMapImg, CDNImageDrawer.eMinimapImangeDrawerType.SMALL, MinimapImgHolder, 1);
	}

	/// <summary>The other players' balls; the course minimap shows none.</summary>
	protected virtual void SetPvpUserPos()
	{
	}
}
