// Stand-in for Unity's asset bundles and downloads (UnityEngine). A bundle here is a zip file
// whose entries are its assets: .fbx/.obj give a prefab GameObject, .jpg/.png/.dds/.bmp a
// Texture2D, .mat a Material (the entry's text is its shader's name), .shader a Shader, and any
// other entry a TextAsset. Textures hold no pixels: nothing is rendered, so the screen is blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		private readonly Dictionary<string, (string path, byte[] data)> entries = new Dictionary<string, (string, byte[])>();

		public static AssetBundle LoadFromFile(string path) => Open(File.ReadAllBytes(path));

		internal static AssetBundle Open(byte[] bytes)
		{
			AssetBundle bundle = new AssetBundle();
			try
			{
				using (ZipArchive zip = new ZipArchive(new MemoryStream(bytes)))
				{
					foreach (ZipArchiveEntry entry in zip.Entries)
					{
						MemoryStream data = new MemoryStream();
						using (Stream stream = entry.Open())
						{
							stream.CopyTo(data);
						}
						bundle.entries[entry.FullName.ToLowerInvariant()] = (entry.FullName, data.ToArray());
					}
				}
			}
			catch (InvalidDataException)
			{
				// As in Unity, data that is not a bundle gives no bundle.
				return null;
			}
			return bundle;
		}

		public string[] GetAllAssetNames() => entries.Keys.ToArray();

		public Object LoadAsset(string name)
		{
			if (!entries.TryGetValue(name.ToLowerInvariant(), out var entry))
			{
				return null;
			}
			string assetName = Path.GetFileNameWithoutExtension(entry.path);
			switch (Path.GetExtension(entry.path).ToLowerInvariant())
			{
				case ".fbx":
				case ".obj":
					return new GameObject(assetName, false);
				case ".jpg":
				case ".png":
				case ".dds":
				case ".bmp":
					return new Texture2D(0, 0, TextureFormat.RGB24, false) { name = assetName };
				case ".mat":
					return new Material(Shader.Find(Encoding.UTF8.GetString(entry.data).Trim())) { name = assetName };
				case ".shader":
					return Shader.Find(assetName);
				default:
					return new TextAsset(Encoding.UTF8.GetString(entry.data)) { name = assetName };
			}
		}

		public AssetBundleRequest LoadAssetAsync(string name) => new AssetBundleRequest(LoadAsset(name));

		public void Unload(bool unloadAllLoadedObjects) => entries.Clear();
	}

	// Bundles are read at once, so a request is done when it is made.
	public class AssetBundleRequest
	{
		internal AssetBundleRequest(Object asset)
		{
			this.asset = asset;
		}

		public Object asset { get; }
		public bool isDone => true;
	}

	// Reads file:// and http(s):// URLs at once; LoadFromCacheOrDownload keeps each version's
	// bytes for the rest of the run.
	public class WWW
	{
		private static readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();
		private static readonly HttpClient http = new HttpClient();
		private byte[] bytes;
		private AssetBundle bundle;

		private WWW()
		{
		}

		public WWW(string url)
		{
			try
			{
				bytes = url.StartsWith("file:") ? File.ReadAllBytes(new Uri(url).LocalPath) : http.GetByteArrayAsync(url).GetAwaiter().GetResult();
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			string key = version + " " + url;
			if (cache.TryGetValue(key, out byte[] cached))
			{
				return new WWW { bytes = cached };
			}
			WWW www = new WWW(url);
			if (www.error == null)
			{
				cache[key] = www.bytes;
			}
			return www;
		}

		public string error { get; private set; }
		public AssetBundle assetBundle => bundle ??= error == null ? AssetBundle.Open(bytes) : null;
	}

	public class Shader : Object
	{
		// Every shader exists in this player.
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Shader shader { get; set; }

		public Texture mainTexture
		{
			get => GetTexture("_MainTex");
			set => SetTexture("_MainTex", value);
		}

		public void SetTexture(string name, Texture value) => textures[name] = value;
		public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture value) ? value : null;
	}

	public class Texture : Object
	{
	}

	public enum TextureFormat
	{
		RGB24 = 3
	}

	public class Texture2D : Texture
	{
		private readonly int width;
		private readonly int height;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		// The screen is blank: the renderer is not rebuilt.
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Compress(bool highQuality)
		{
		}

		public void Apply()
		{
		}

		public byte[] EncodeToJPG()
		{
			using (Image<Rgb24> image = new Image<Rgb24>(width, height))
			{
				MemoryStream stream = new MemoryStream();
				image.SaveAsJpeg(stream);
				return stream.ToArray();
			}
		}
	}
}
