// Stand-in for Unity's engine (UnityEngine), not the engine: cameras, renderers, textures, sound and
// particles. The renderer draws nothing and the speaker plays nothing; the host lists what plays.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	// An orthographic camera looking along +z.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;

		public static Camera main
		{
			get
			{
				foreach (GameObject obj in StandIn.objects)
				{
					Camera camera = obj.GetComponent<Camera>();
					if (camera != null && camera.enabled && obj.tag == "MainCamera" && obj.activeInHierarchy) return camera;
				}
				return null;
			}
		}

		public float pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public float pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		float UnitsPerPixel { get { return 2f * orthographicSize / pixelHeight; } }

		/// <summary>
		/// The mapping ignores the camera's rotation and viewport rect, while Unity also handles
		/// rotated and perspective cameras.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (point.x - pixelWidth * 0.5f) * UnitsPerPixel, c.y + (point.y - pixelHeight * 0.5f) * UnitsPerPixel, c.z + point.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			Vector3 c = transform.position;
			return new Vector3((point.x - c.x) / UnitsPerPixel + pixelWidth * 0.5f, (point.y - c.y) / UnitsPerPixel + pixelHeight * 0.5f, point.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 point)
		{
			// The ray always points along +z, whatever the camera's rotation, unlike in Unity.
			return new Ray(ScreenToWorldPoint(new Vector3(point.x, point.y, 0f)), new Vector3(0f, 0f, 1f));
		}

		// The renderer is a stand-in: the target is left blank.
		public void Render()
		{
		}
	}

	public class Renderer : Component
	{
		internal Texture mainTexture;

		/// <summary>
		/// Each read gives a new wrapper over the renderer's texture field, while Unity gives the
		/// renderer its own copied Material.
		/// </summary>
		public Material material { get { return new Material(this); } }
	}

	// The renderer's own material.
	public class Material
	{
		readonly Renderer owner;

		internal Material(Renderer owner) { this.owner = owner; }

		public Texture mainTexture
		{
			get { return owner.mainTexture; }
			set { owner.mainTexture = value; }
		}
	}

	public enum TextureFormat
	{
		ARGB32,
		RGB24
	}

	public class Texture : Object
	{
		internal Color[] pixels;

		public int width { get; private set; }
		public int height { get; private set; }

		internal Texture(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth) : base(width, height)
		{
		}
	}

	public class Texture2D : Texture
	{
		public int anisoLevel;
		public float mipMapBias;

		public Texture2D(int width, int height) : base(width, height)
		{
		}

		/// <summary>
		/// The format and mipmap arguments are ignored here.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : base(width, height)
		{
		}

		// Rows run from the bottom, as in Unity.
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++)
			{
				Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
			}
			return block;
		}

		public void SetPixels(Color[] colors)
		{
			Array.Copy(colors, pixels, pixels.Length);
		}

		public void Apply()
		{
		}

		/// <summary>
		/// This copies the stored pixels of RenderTexture.active, which Render never fills, while
		/// Unity reads what the GPU drew.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture from = RenderTexture.active;
			for (int row = 0; row < (int)source.height && destY + row < height; row++)
			{
				for (int col = 0; col < (int)source.width && destX + col < width; col++)
				{
					pixels[(destY + row) * width + destX + col] = from.pixels[((int)source.y + row) * from.width + (int)source.x + col];
				}
			}
		}

		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				for (int row = height - 1; row >= 0; row--)
				{
					zlib.WriteByte(0);
					for (int col = 0; col < width; col++)
					{
						Color c = pixels[row * width + col];
						zlib.Write(new byte[] { Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a) }, 0, 4);
					}
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, width);
			BigEndian(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte Byte(float value) { return (byte)Math.Round(Mathf.Clamp01(value) * 255f); }

		static void BigEndian(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			Array.Copy(data, 0, body, 4, data.Length);
			byte[] number = new byte[4];
			BigEndian(number, 0, data.Length);
			png.Write(number, 0, 4);
			png.Write(body, 0, body.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			BigEndian(number, 0, (int)~crc);
			png.Write(number, 0, 4);
		}
	}

	// A sound of the scene: the host names it and gives its length.
	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length)
		{
			objectName = name;
			this.length = length;
		}
	}

	// The speaker is a stand-in: nothing sounds, the host lists what plays.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute;
		public bool loop;
		bool playing;
		float startTime;

		public bool isPlaying
		{
			get { return playing && (loop || clip == null || Time.time < startTime + clip.length); }
		}

		public void Play()
		{
			Play(0UL);
		}

		// The delay is in samples at 44.1 kHz.
		public void Play(ulong delay)
		{
			playing = true;
			startTime = Time.time + delay / 44100f;
		}

		public void Stop()
		{
			playing = false;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Play and Stop only set the flag, and no particles are emitted.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
