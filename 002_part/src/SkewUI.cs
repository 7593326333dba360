/*
 * An Image that draws a single quad whose four corners can each be moved by their own horizontal
 * and vertical offsets, producing skewed or trapezoid shapes. Awake copies the sprite's rectangle
 * out of its texture into croppedTexture, and mainTexture returns that copy whenever a texture is
 * assigned. OnFillVBO then replaces the Image's vertices with the offset quad, mapped to the full
 * 0 to 1 UV range.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
public class SkewUI : UnityEngine.UI.Image {
	
	public float SkewVertical;
	public float SkewHorizontal = 0.23f;
	Vector4 centerPoint;
	public Sprite sprite;

	public float leftTopH;
	public float leftTopV;
	public float rightTopH;
	public float rightTopV;
	public float leftButtomH;
	public float rightButtomH;
	public float leftButtomV;
	public float rightButtomV;

	[SerializeField]
	Texture m_Texture;
	Texture2D croppedTexture;
	
	/// <summary>
	/// Requires sprite to be assigned and its texture to be readable. Because of ExecuteInEditMode,
	/// this also runs in the editor.
	/// </summary>
	void Awake (){
		croppedTexture = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
		Color[] pixels = sprite.texture.GetPixels(
		    (int)sprite.rect.x, 
		    (int)sprite.rect.y, 
		    (int)sprite.rect.width, 
		    (int)sprite.rect.height);
		
		croppedTexture.SetPixels(pixels);
		croppedTexture.Apply();
	}
	
	public override Texture mainTexture
	{
		get
		{
			// Falls back to the white texture when m_Texture is null; otherwise it returns the
			// cropped copy, never the assigned texture itself.
			return m_Texture == null ? s_WhiteTexture : croppedTexture;
		}
	}
	
	public Texture texture
	{
		get
		{
			return m_Texture;
		}
		set 
		{
			if (m_Texture == value)
				return;
			
			m_Texture = value;
		}
	}
	
	protected override void OnFillVBO(List<UIVertex> vbo) 
	{
		Vector2 vector = Vector2.zero;
		Vector2 vector2 = Vector2.zero;
		vector.x = 0f;
		vector.y = 0f;
		vector2.x = 1f;
		vector2.y = 1f;
		
		Vector2 vectorLeftDown = new Vector2 (0.0f, 0.0f);
		Vector2 vectorRightDown = new Vector2 (1.0f, 0.0f);
		Vector2 vectorLeftUp = new Vector2 (0.0f, 1.0f);
		Vector2 vectorRightUp = new Vector2 (1.0f, 1.0f);
		
		// Moves the unit rectangle into local space around the pivot. With width 200, height 100
		// and pivot (0.5, 0.5), the corners become (-100, -50) and (100, 50).
		vector.x -= base.rectTransform.pivot.x;
		vector.y -= base.rectTransform.pivot.y;
		vector2.x -= base.rectTransform.pivot.x;
		vector2.y -= base.rectTransform.pivot.y;
		vector.x *= base.rectTransform.rect.width;
		vector.y *= base.rectTransform.rect.height;
		vector2.x *= base.rectTransform.rect.width;
		vector2.y *= base.rectTransform.rect.height;
		// Discards the vertices the base Image produced, then adds the four corners
		// counter-clockwise from bottom-left to top-left, each with its own offsets added.
		vbo.Clear ();
		UIVertex item = UIVertex.simpleVert;
		item.position = new Vector2 (vector.x + leftButtomH, vector.y + leftButtomV);
		item.uv0 = vectorLeftDown;
		vbo.Add (item);
		item.position = new Vector2 (vector2.x + rightButtomH, vector.y + rightButtomV);
		item.uv0 = vectorRightDown;
		vbo.Add (item);
		item.position = new Vector2 (vector2.x + rightTopH, vector2.y + rightTopV);
		item.uv0 = vectorRightUp;
		vbo.Add (item);
		item.position = new Vector2 (vector.x + leftTopH, vector2.y + leftTopV);
		item.uv0 = vectorLeftUp;
		vbo.Add (item);
	}
}
