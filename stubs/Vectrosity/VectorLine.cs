// Stand-in for the Vectrosity line-drawing plug-in: lines as plain data, nothing is rendered.
using UnityEngine;

namespace Vectrosity
{
	public enum LineType
	{
		Continuous
	}

	public enum Joins
	{
		Weld
	}

	public class VectorLine
	{
		public static RenderTexture cameraRenderTexture;
		public string name;
		public Vector2[] points;
		public Color color;
		public Material material;
		public float width;
		public LineType lineType;
		public Joins joins;
		public int depth;
		public bool active = true;
		public int drawCount;

		public VectorLine(string name, Vector2[] points, Color color, Material material, float width, LineType lineType)
		{
			this.name = name;
			this.points = points;
			this.color = color;
			this.material = material;
			this.width = width;
			this.lineType = lineType;
		}

		public void Draw()
		{
			drawCount++;
		}

		public static void SetCameraRenderTexture(RenderTexture texture, Color clearColor)
		{
			// The clear color is ignored, and only the texture is kept.
			cameraRenderTexture = texture;
		}
	}
}
