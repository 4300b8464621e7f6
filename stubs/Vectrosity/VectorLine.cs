// Stand-in for the Vectrosity line-drawing plug-in (not here): a line keeps its points, colour, width and
// active flag and owns a vectorObject GameObject; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
	public enum EndCap { None, Both }

	public enum LineType { Continuous, Discrete }

	public class VectorLine
	{
		/// <summary>Host-facing: the end caps set up by name.</summary>
		public static readonly Dictionary<string, EndCap> endCaps = new Dictionary<string, EndCap>();

		public Vector3[] points3;
		public Color color;
		public Material material;
		public float lineWidth;
		public LineType lineType;
		public float textureScale;
		public bool active = true;
		public string endCap;
		public GameObject vectorObject;

		public VectorLine(string name, Vector3[] points, Color color, Material material, float width, LineType lineType)
		{
			points3 = points;
			this.color = color;
			this.material = material;
			lineWidth = width;
			this.lineType = lineType;
			vectorObject = new GameObject(name);
		}

		public VectorLine(string name, Vector3[] points, Color color, Material material, float width)
			: this(name, points, color, material, width, LineType.Discrete)
		{
		}

		public VectorLine(string name, Vector3[] points, Material material, float width)
			: this(name, points, new Color(1f, 1f, 1f, 1f), material, width, LineType.Discrete)
		{
		}

		public void Draw3D()
		{
		}

		public void Draw3DAuto()
		{
		}

		public void SetColor(Color color)
		{
			this.color = color;
		}

		public void SetTextureScale(float scale)
		{
			textureScale = scale;
		}

		public static void SetEndCap(string name, EndCap capType, Material material, Texture2D texture)
		{
			endCaps[name] = capType;
		}

		public static void RemoveEndCap(string name)
		{
			endCaps.Remove(name);
		}
	}
}
