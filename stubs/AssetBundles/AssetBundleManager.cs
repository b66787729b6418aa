// Stand-in for the engine's asset bundle loader scripts: nothing is downloaded; textures are blank placeholders.
using System;
using System.Collections;
using UnityEngine;

namespace AssetBundles
{
	public class AssetBundleLoadOperation : IEnumerator
	{
		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return false;
		}

		public void Reset()
		{
		}
	}

	public class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
	{
		UnityEngine.Object asset;

		public AssetBundleLoadAssetOperation(UnityEngine.Object asset)
		{
			this.asset = asset;
		}

		public T GetAsset<T>() where T : UnityEngine.Object
		{
			return asset as T;
		}
	}

	public static class AssetBundleManager
	{
		public static void SetSourceAssetBundleURL(string url)
		{
		}

		public static AssetBundleLoadOperation Initialize()
		{
			return new AssetBundleLoadOperation();
		}

		public static AssetBundleLoadAssetOperation LoadAssetAsync(string bundle, string asset, Type type)
		{
			Debug.Log("LoadAssetAsync " + bundle + "/" + asset);
			// Returns a blank 2x2 texture (null for other types), where the real manager loads the
			// named asset from its bundle.
			Texture2D texture = type == typeof(Texture2D) ? new Texture2D(2, 2) : null;
			if (texture != null)
			{
				texture.name = asset;
			}
			return new AssetBundleLoadAssetOperation(texture);
		}
	}
}
