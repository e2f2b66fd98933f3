// Stand-in for the engine's Material, Shader, Texture, Texture2D, TextureFormat and lightmap settings: named placeholders
// (a Texture2D keeps its pixels).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static int globalMaximumLOD = int.MaxValue;
		public int maximumLOD = int.MaxValue;
	}

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material() { shader = new Shader(); }
		public Material(Material source)
		{
			name = source.name + " (Instance)";
			shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
		}
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; colors.TryGetValue(propertyName, out c); return c; }
	}

	public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		internal int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format;

		public Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// The mipmap argument is ignored here, so no mip levels exist; Unity builds a mip chain
		/// when it is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			w = width; h = height; this.format = format;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color; }
		public void SetPixels(Color[] colors, int miplevel) { if (miplevel == 0) System.Array.Copy(colors, pixels, System.Math.Min(colors.Length, pixels.Length)); }
		/// <summary>
		/// Does nothing here; in Unity, Apply uploads the changed pixels to the graphics card.
		/// </summary>
		public void Apply() { }
	}

	public class LightmapData
	{
		public Texture2D lightmapFar;
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
	}
}
