// Stand-in for the Unity engine (UnityEngine): textures with real pixels, PNG in and out, sprites, materials, and sound.
// Sound is a device: an AudioSource only keeps what it was asked to play.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public enum TextureFormat {
		RGB24 = 3,
		RGBA32 = 4
	}

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	// Pixels in Unity's order: rows from the bottom.
	public class Texture2D : Texture {
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) {
		}

		/// <summary>
		/// Format and mipmap are ignored here, so every texture keeps full RGBA colours, unlike
		/// Unity, where an RGB24 texture stores no alpha.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) {
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++) {
				Array.Copy(pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
			}
			return block;
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) {
			for (int j = 0; j < blockHeight; j++) {
				Array.Copy(colors, j * blockWidth, pixels, (y + j) * width + x, blockWidth);
			}
		}

		/// <summary>
		/// Empty here, since SetPixels already changes the pixels that are read back; in Unity,
		/// Apply uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() {
		}

		// Nothing is rendered: the screen read here is a plain buffer, black where nothing was drawn.
		public void ReadPixels(Rect source, int destX, int destY) {
			for (int j = 0; j < (int)source.height && destY + j < height; j++) {
				for (int i = 0; i < (int)source.width && destX + i < width; i++) {
					pixels[(destY + j) * width + destX + i] = Color.black;
				}
			}
		}

		public byte[] EncodeToPNG() {
			byte[] data = new byte[width * height * 4];
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					Color c = pixels[(height - 1 - y) * width + x];
					int i = (y * width + x) * 4;
					data[i] = toByte(c.r);
					data[i + 1] = toByte(c.g);
					data[i + 2] = toByte(c.b);
					data[i + 3] = toByte(c.a);
				}
			}
			MemoryStream png = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
			return png.ToArray();
		}

		internal static Texture2D decode(byte[] png) {
			StbImageSharp.ImageResult image = StbImageSharp.ImageResult.FromMemory(png, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			Texture2D t = new Texture2D(image.Width, image.Height);
			for (int y = 0; y < image.Height; y++) {
				for (int x = 0; x < image.Width; x++) {
					int i = ((image.Height - 1 - y) * image.Width + x) * 4;
					t.pixels[y * image.Width + x] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
				}
			}
			return t;
		}

		static byte toByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255); }
	}

	public class Sprite : Object {
		public Texture2D texture { get; private set; }

		/// <summary>
		/// The rect and pivot are dropped here; a Unity sprite keeps both.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
			return new Sprite { texture = texture };
		}
	}

	public class Material : Object {
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public void SetColor(string name, Color color) { colors[name] = color; }
		public Color GetColor(string name) { return colors.GetValueOrDefault(name); }
		public void SetTexture(string name, Texture texture) { textures[name] = texture; }
		public Texture GetTexture(string name) { return textures.GetValueOrDefault(name); }
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		// The stand-in's own: every clip this source was asked to play, in order.
		public List<AudioClip> played = new List<AudioClip>();

		public void Play() {
			isPlaying = true;
			played.Add(clip);
		}

		public void Stop() {
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip) {
			played.Add(clip);
		}
	}
}
