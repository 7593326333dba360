// Stands in for the Unity engine: the UI components the scripts use.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100, 100);

		public Rect rect
		{
			get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
		}

		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}

	public struct UIVertex
	{
		public Vector3 position;
		public Vector2 uv0;

		public static UIVertex simpleVert
		{
			get { return new UIVertex(); }
		}

		public override string ToString()
		{
			return position.ToString();
		}
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour
	{
		protected static Texture2D s_WhiteTexture = new Texture2D(1, 1);

		public Color color = Color.white;

		public RectTransform rectTransform
		{
			get { return GetComponent<RectTransform>(); }
		}

		public virtual Texture mainTexture
		{
			get { return s_WhiteTexture; }
		}

		/// <summary>The rect as one quad, corners from bottom left going round.</summary>
		protected virtual void OnFillVBO(List<UIVertex> vbo)
		{
			Rect r = rectTransform.rect;
			vbo.Clear();
			foreach (Vector2 corner in new[] { new Vector2(r.x, r.y), new Vector2(r.x + r.width, r.y), new Vector2(r.x + r.width, r.y + r.height), new Vector2(r.x, r.y + r.height) })
			{
				UIVertex v = UIVertex.simpleVert;
				v.position = corner;
				vbo.Add(v);
			}
		}

		/// <summary>The stand-in's rebuild: the vertices this graphic draws.</summary>
		public List<UIVertex> Rebuild()
		{
			List<UIVertex> vbo = new List<UIVertex>();
			OnFillVBO(vbo);
			return vbo;
		}
	}

	/// <summary>
	/// Image keeps Graphic's single quad here, so sprite and fillAmount leave the vertices
	/// unchanged. Unity's Image builds its mesh from them.
	/// </summary>
	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	/// <summary>
	/// Text also gives one quad for its rect here, with no glyph vertices for its string.
	/// </summary>
	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
	}
}
