/*
 * Draws a cropped region of a texture with immediate-mode GUI. The crop sets a clipping group the
 * size of the region, and the whole texture is drawn offset by minus the crop origin so only that
 * region shows. GetInstance sets the texture before the crop because SetCrop reads the texture's
 * size.
 */
using UnityEngine;

[System.Serializable]
public class Sprite : ScriptableObject
{
	private Texture texture;
	private Rect cropRect;
	private Rect groupRect;
	private Rect drawRect;
	public float width;
	public float height;

	public Sprite()
	{
		cropRect = new Rect(0, 0, 1, 1);
		groupRect = new Rect(0, 0, 1, 1);
		drawRect = new Rect(0, 0, 1, 1);
	}

	public static Sprite GetInstance(Texture texture, Rect crop)
	{
		var sprite = ScriptableObject.CreateInstance("Sprite") as Sprite;
		sprite.SetTexture(texture);
		sprite.SetCrop(crop);
		return sprite;
	}

	public virtual void Draw(float x, float y)
	{
		groupRect.x = x;
		groupRect.y = y;
		GUI.BeginGroup(groupRect);
		GUI.DrawTexture(drawRect, texture);
		GUI.EndGroup();
	}

	public virtual void Draw(float x, float y, float w)
	{
		groupRect.x = x;
		groupRect.y = y;
		// Tiles the region horizontally: a crop width of 32 and w of 80 draw pieces of 32, 32 and
		// 16. A w of 0 or less draws nothing.
		while (w > 0)
		{
			var lw = w < cropRect.width ? w : cropRect.width;
			groupRect.width = lw;
			GUI.BeginGroup(groupRect);
			drawRect.width = texture.width;
			GUI.DrawTexture(drawRect, texture);
			GUI.EndGroup();
			w -= lw;
			groupRect.x = groupRect.x + lw;
		}
		groupRect.width = cropRect.width;
	}

	public virtual void SetTexture(Texture texture)
	{
		this.texture = texture;
	}

	public virtual void SetCrop(Rect crop)
	{
		width = crop.width;
		height = crop.height;
		cropRect.x = crop.x;
		cropRect.y = crop.y;
		cropRect.width = crop.width;
		cropRect.height = crop.height;
		groupRect.width = cropRect.width;
		groupRect.height = cropRect.height;
		drawRect.x = -crop.x;
		drawRect.y = -crop.y;
		drawRect.width = texture.width;
		drawRect.height = texture.height;
	}
}
