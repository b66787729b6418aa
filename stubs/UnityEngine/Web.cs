// Stand-in for the Unity engine (UnityEngine): WWW downloads over real HTTP and file://, forms, textures and materials.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}
	}

	// GET, or POST of a form as form-urlencoded; "game.example:8998" goes to GAME_SERVER.
	public class WWW
	{
		static readonly HttpClient http = new HttpClient(new HttpClientHandler { UseProxy = false });
		volatile bool done;
		byte[] data;
		string err;
		Texture2D tex;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			url = url.Replace("game.example:8998", Application.Setting("GAME_SERVER", "127.0.0.1:8998"));
			Task.Run(async () =>
			{
				try
				{
					if (url.StartsWith("file://"))
						data = File.ReadAllBytes(new Uri(url).LocalPath);
					else
					{
						var r = form == null ? await http.GetAsync(url) : await http.PostAsync(url, new FormUrlEncodedContent(form.fields));
						data = await r.Content.ReadAsByteArrayAsync();
						if (!r.IsSuccessStatusCode)
							err = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					err = e.Message;
				}
				done = true;
			});
		}

		public bool isDone => done;

		/// <summary>
		/// Progress jumps from 0 to 1 when the request ends. Unity's WWW reports partial progress
		/// while downloading.
		/// </summary>
		public float progress => done ? 1f : 0f;

		public string error => done ? err : null;

		public string text => done && data != null ? Encoding.UTF8.GetString(data).TrimStart('\uFEFF') : "";

		public Texture2D texture => done ? tex ?? (tex = new Texture2D(data ?? new byte[0])) : null;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	// Holds the downloaded bytes; the size comes from a PNG header.
	public class Texture2D : Texture
	{
		static readonly byte[] blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mNgAAIAAAUAAen63NgAAAAASUVORK5CYII=");
		byte[] data;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		internal Texture2D(byte[] bytes)
		{
			data = bytes;
			width = IsPng(bytes) ? BigEndian(bytes, 16) : 8;
			height = IsPng(bytes) ? BigEndian(bytes, 20) : 8;
		}

		/// <summary>
		/// Returns a copy of the downloaded PNG bytes, or a fixed image for anything else. Unity
		/// instead encodes the texture's pixels.
		/// </summary>
		public byte[] EncodeToPNG()
		{
			return (byte[])(IsPng(data) ? data : blank).Clone();
		}

		static bool IsPng(byte[] b)
		{
			return b != null && b.Length > 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
		}

		static int BigEndian(byte[] b, int i)
		{
			return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
		}
	}

	public class RenderTexture : Texture
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}
}
