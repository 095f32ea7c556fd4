// Stand-in for the Unity engine (not rebuilt): WWW, real HTTP over HttpClient for http(s) URLs and
// file reads for file paths; WWWForm; AssetBundle (a bundle file here is a JSON data asset);
// Caching (nothing is cached).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IYield, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<(byte[] body, string error)> request;
		public string url { get; private set; }

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form.data) { }
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			if (url.StartsWith("http://") || url.StartsWith("https://")) request = Send(url, postData);
			else request = Task.FromResult(ReadFile(url));
		}

		static async Task<(byte[], string)> Send(string url, byte[] postData)
		{
			try
			{
				HttpResponseMessage response = postData == null
					? await client.GetAsync(url)
					: await client.PostAsync(url, new ByteArrayContent(postData));
				byte[] body = await response.Content.ReadAsByteArrayAsync();
				return (body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
			}
			catch (Exception e) { return (new byte[0], e.Message); }
		}

		static (byte[], string) ReadFile(string url)
		{
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			path = path.Split('?')[0];
			return File.Exists(path) ? (File.ReadAllBytes(path), null) : (new byte[0], "file not found: " + path);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }

		public bool isDone { get { return request.IsCompleted; } }
		bool IYield.IsDone { get { return isDone; } }
		/// <summary>
		/// progress jumps from 0 to 1 here; Unity's reports partial download progress.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? request.Result.error : null; } }
		public byte[] bytes { get { return isDone ? request.Result.body : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return new Texture2D(2, 2) { name = url }; } }
		public AssetBundle assetBundle { get { return new AssetBundle { mainAsset = Resources.LoadAsset(text, typeof(ScriptableObject), Path.GetFileNameWithoutExtension(url.Split('?')[0])) }; } }
		/// <summary>
		/// tex is left as it is in this stub; Unity decodes the downloaded image into it.
		/// </summary>
		public void LoadImageIntoTexture(Texture2D tex) { }
		public void Dispose() { }
	}

	public class WWWForm
	{
		readonly List<string> fields = new List<string>();
		public void AddField(string fieldName, string value) { fields.Add(WWW.EscapeURL(fieldName) + "=" + WWW.EscapeURL(value)); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { fields.Add(WWW.EscapeURL(fieldName) + "=" + WWW.EscapeURL(fileName)); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
	}

	public class AssetBundle : Object
	{
		public Object mainAsset;
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
