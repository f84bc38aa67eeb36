/*
 * Downloads asset bundles, keeps them by name in a dictionary, and loads assets out of them.
 * Instance returns the scene's existing component or creates one on a new GameObject.
 * AssetBundleDownload_WWW must run as a coroutine and finish before LoadAssetBundle can find that
 * bundle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetBundleManager_PD : MonoBehaviour {

	private static AssetBundleManager_PD _instance = null;
	public static AssetBundleManager_PD Instance { get { if(!_instance)
		{
			_instance = FindObjectOfType( typeof(AssetBundleManager_PD) ) as AssetBundleManager_PD;
			if( !_instance ){
				var go = new GameObject();
				go.name = "AssetBundleManager_PD";
				_instance = go.AddComponent( typeof(AssetBundleManager_PD) ) as AssetBundleManager_PD;
			}
		}
		return _instance;
		} }
	
	public Dictionary< string, AssetBundle >	dicAssetBundle = new Dictionary<string, AssetBundle>();
	
	public IEnumerator	AssetBundleDownload_WWW( string _url, int _version, string _bundleName )
	{
		// 이미 받은 에셋번들인지 확인
		if (dicAssetBundle.ContainsKey(_bundleName))
			yield break;
		
		// LoadFromCacheOrDownload relies on the cache, so the coroutine waits frame by frame until
		// the cache is ready.
		while( !Caching.ready )
			yield return null;
		
		
		// 에셋번들 다운로드
		WWW www = WWW.LoadFromCacheOrDownload( _url, _version );

		yield return www;

		// On error the bundle is not added, so a later call with the same name tries the download
		// again.
		if (!string.IsNullOrEmpty(www.error))
		{
			www.Dispose();
			yield break;
		}

		dicAssetBundle.Add(_bundleName, www.assetBundle);
		www.Dispose();

		yield return null;
	}
	
	public Object	LoadAssetBundle( string _bundleName, string _asset )
	{
		if( !dicAssetBundle.ContainsKey(_bundleName) )
			return null;

		// Reading asset from the async request waits for the load to finish, so the object is
		// returned in this same call.
		return dicAssetBundle[ _bundleName ].LoadAssetAsync( _asset ).asset;
	}
}
