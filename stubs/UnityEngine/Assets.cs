// Stand-in for the Unity engine (UnityEngine): Resources and assets (TextAsset, Texture, Texture2D, AudioClip, AnimationClip, Material). Nothing is drawn or played.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] s_Text = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml" };
		static readonly string[] s_Image = { ".png", ".jpg", ".jpeg" };
		static readonly string[] s_Audio = { ".wav", ".ogg", ".mp3", ".aif" };

		public static Object Load(string path) => Load(path, null);
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static void UnloadUnusedAssets() { }

		static Object Load(string path, Type type)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path), dir = Path.GetDirectoryName(full), file = full;
			if (!File.Exists(file))
				file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault() : null;
			string name = Path.GetFileName(path);
			if (file == null)
			{
				// Unity returns null when no file matches; here a name starting with "se" or
				// "bgm", or an AudioClip request, gives an empty AudioClip, and "img", or a
				// texture request, gives a blank 2×2 Texture2D. Any other name or type gives null.
				if (type == null) type = name.StartsWith("se") || name.StartsWith("bgm") ? typeof(AudioClip) : name.StartsWith("img") ? typeof(Texture2D) : null;
				return type == typeof(Texture2D) || type == typeof(Texture) ? new Texture2D { name = name } : type == typeof(AudioClip) ? new AudioClip { name = name } : (Object)null;
			}
			string ext = Path.GetExtension(file).ToLowerInvariant();
			if (s_Image.Contains(ext) && (type == null || type.IsAssignableFrom(typeof(Texture2D))))
			{
				var t = new Texture2D { name = name };
				t.LoadImage(File.ReadAllBytes(file));
				return t;
			}
			if (s_Audio.Contains(ext) && (type == null || type == typeof(AudioClip))) return new AudioClip { name = name };
			if (type == null || type == typeof(TextAsset)) return new TextAsset(File.ReadAllBytes(file)) { name = name };
			return type == typeof(Texture2D) ? new Texture2D { name = name } : type == typeof(AudioClip) ? new AudioClip { name = name } : (Object)null;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		internal TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public string text => Encoding.UTF8.GetString(m_Bytes);
		public byte[] bytes => m_Bytes;
	}

	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		internal int m_Width = 2, m_Height = 2;
		public int width => m_Width;
		public int height => m_Height;
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public int anisoLevel { get; set; } = 1;
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		byte[] m_Bytes;

		internal Texture2D() { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { m_Width = width; m_Height = height; }

		public Color[] GetPixels() => new Color[m_Width * m_Height];
		public void SetPixels(Color[] colors) { }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) { }
		public void Apply() { }
		public byte[] EncodeToPNG() => m_Bytes ?? BlankPng(m_Width, m_Height);

		public bool LoadImage(byte[] data)
		{
			m_Bytes = data;
			// The image is not decoded: only the width and height are read from a PNG header.
			// Unity's LoadImage also decodes JPG, but JPG data returns false here and leaves the
			// previous size, though the bytes are still kept for EncodeToPNG.
			bool png = data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
			if (png) { m_Width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16)); m_Height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20)); }
			return png;
		}

		static byte[] BlankPng(int w, int h)
		{
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var head = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(head, w);
			BinaryPrimitives.WriteInt32BigEndian(head.AsSpan(4), h);
			head[8] = 8; head[9] = 6;
			Chunk(png, "IHDR", head);
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
				for (int y = 0, row = 1 + w * 4; y < h; y++) z.Write(new byte[row]);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			var buf = new byte[4];
			BinaryPrimitives.WriteInt32BigEndian(buf, data.Length);
			s.Write(buf);
			byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			s.Write(body);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BinaryPrimitives.WriteUInt32BigEndian(buf, ~crc);
			s.Write(buf);
		}
	}

	public sealed class AudioClip : Object
	{
		public float length => frequency == 0 ? 0 : (float)samples / frequency;
		public int samples => 0;
		public int frequency => 44100;
	}

	public sealed class AnimationClip : Object { }

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}
}
