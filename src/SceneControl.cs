/*
 * Shows a loading overlay while switching scenes and, for one level, first loads four textures
 * from an asset bundle into shared materials. The first instance keeps itself as "SceneManager"
 * and builds the overlay, while any later copy destroys itself. LoadLevel starts LevelCoroutine,
 * which runs Initialize and then InstantiateGameObjectAsync before loading the scene, so the
 * materials already hold their textures when it appears. The overlay's fill and icon position
 * follow the load's progress each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using AssetBundles;

public class SceneControl : MonoBehaviour {

	public GameObject LoadingPrefab;
	public GameObject IAPPrefab;

	public const string AssetBundlesOutputPath = "/AssetBundles/";

	string assetBundleName = "thapnhi";
	public Material materialMainTN;
	public Material materialDoudleDownTN;
	public Material materialBonusTN;
	public Material materialAnimal;

	private GameObject _loadingObj;
	private Transform _tranIcon;
	private UITexture _textureLoading;
	private Vector3 _posIcon;

	void Awake() {
		// The name check lets a later copy of this object find the first one and remove itself.
		if (GameObject.Find ("SceneManager") == null) {
			Application.targetFrameRate = 60;
			this.gameObject.name = "SceneManager";
			_loadingObj = Instantiate (LoadingPrefab);
			_textureLoading = _loadingObj.transform.Find ("Sprite - Foregound").GetComponent<UITexture>();
			_tranIcon = _loadingObj.transform.Find ("Icon").transform;
			_posIcon = _tranIcon.localPosition;
			// Starts the bar half full with the icon centred before any load runs.
			_textureLoading.fillAmount = 0.5f;
			_posIcon.x = 0;
			_tranIcon.localPosition = _posIcon;
		} else {
			Destroy (this.gameObject);
		}
	}

	void Start(){
	}

	public void LoadLevel(string levelName){
		StartCoroutine (LevelCoroutine (levelName));
	}
		
	IEnumerator LevelCoroutine(string levelName){
		_loadingObj.SetActive (true);
		switch(levelName){
		case "12ConGiap" :
				yield return StartCoroutine(Initialize());
				yield return StartCoroutine(InstantiateGameObjectAsync(assetBundleName));
			break;
		}
		AsyncOperation async = SceneManager.LoadSceneAsync (levelName);
		async.allowSceneActivation = true;
		while (!async.isDone) {
			// Unity's progress stops at 0.9 until the scene activates, so dividing by 0.9 lets the
			// bar reach full; for example, 0.45 gives 0.5.
			_textureLoading.fillAmount = async.progress/0.9f;
			// The icon moves from x -250 at progress 0 to 200 at 0.9 and 250 at 1.
			_posIcon.x = -250 + 500 * async.progress;
			_tranIcon.localPosition = _posIcon;
			yield return null;
		}
		_loadingObj.SetActive (false);
	}

	protected IEnumerator Initialize()
	{
		// Keeps this object alive across the scene load that follows.
		DontDestroyOnLoad(gameObject);
		AssetBundleManager.SetSourceAssetBundleURL("https://bundles.example/game-assets/");
		// Initialize AssetBundleManifest which loads the AssetBundleManifest object.
		var request = AssetBundleManager.Initialize();
		// When Initialize returns null there is nothing to wait on and the coroutine ends.
		if (request != null)
			yield return StartCoroutine(request);
	}

	protected IEnumerator InstantiateGameObjectAsync(string assetBundleName)
	{
		// This is simply to get the elapsed time for this phase of AssetLoading.
		float startTime = Time.realtimeSinceStartup;

		// Load asset from assetBundle.
		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(assetBundleName, "12Ingame", typeof(Texture2D));
		// A null request stops the whole sequence, so this material and every later one keep their
		// previous texture.
		if (request == null)
			yield break;
		yield return StartCoroutine(request);

		materialMainTN.mainTexture = request.GetAsset<Texture2D>();

		request = AssetBundleManager.LoadAssetAsync(assetBundleName, "12DoubleDown", typeof(Texture2D));
		if (request == null)
			yield break;
		yield return StartCoroutine(request);
		materialDoudleDownTN.mainTexture = request.GetAsset<Texture2D>();


		request = AssetBundleManager.LoadAssetAsync(assetBundleName, "12BonusGame", typeof(Texture2D));
		if (request == null)
			yield break;
		yield return StartCoroutine(request);
		materialBonusTN.mainTexture = request.GetAsset<Texture2D>();


		request = AssetBundleManager.LoadAssetAsync(assetBundleName, "12Animal", typeof(Texture2D));
		if (request == null)
			yield break;
		yield return StartCoroutine(request);
		materialAnimal.mainTexture = request.GetAsset<Texture2D>();

		// Calculate and display the elapsed time.
		float elapsedTime = Time.realtimeSinceStartup - startTime;
		// Only the first material's texture decides the "was" or "was not" wording.
		Debug.Log((materialMainTN.mainTexture == null ? " was not" : " was") + " loaded successfully in " + elapsedTime + " seconds");
	}
}
