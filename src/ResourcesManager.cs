/*
 * Loads the item catalog from CSV text assets in Resources into name-keyed tables, then serves
 * lookups and weighted random picks of ingredients, equipment and special recipes. It also manages
 * downloadable content: asset bundles for worlds and menus through the nested BundlesToLoad type,
 * two HD texture files written to a cache folder, and music files written to a music cache path.
 * Progress and completion are reported through Action fields that other objects subscribe to. The
 * singleton is resolved lazily by Instance or set in Awake, and both call load once, guarded by
 * the loaded flag, before any lookup runs.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector fields below must be set before Awake: preparer, the two sprite collections, the
/// bundle lists, the level curves, texturesToLoad and materials.
/// </summary>
public class ResourcesManager : MonoBehaviour {
	public ResourcesPreparer preparer;

	/// <summary>
	/// Both collections are only consulted in load, where an item whose sprite name is not in its
	/// collection gets a default sprite instead.
	/// </summary>
	public tk2dSpriteCollectionData itemSprites;
	public tk2dSpriteCollectionData ingredientSprites;
	
	public string defaultIngredientSprite;
	/// <summary>
	/// Indexed by (int)Category in load, so it needs an entry for every category index an equipment
	/// row can produce.
	/// </summary>
	public string[] defaultEquipmentSprite;

	/// <summary>
	/// Filled by load and keyed by item name; when the sheet repeats a name, the first parsed row
	/// is kept.
	/// </summary>
	[HideInInspector]
	public Dictionary<string, InventoryItemIngredient> ingredients;
	[HideInInspector]
	public Dictionary<string, InventoryItemEquipment> equipments;
	[HideInInspector]
	public Dictionary<string, InventoryItemRecipe> recipes;
	/// <summary>
	/// Holds only recipes whose third-ingredient count is above zero, in the order the recipe table
	/// enumerates them.
	/// </summary>
	[HideInInspector]
	public List<InventoryItemSpecialRecipe> specialRecipes;
	
	/// <summary>
	/// Key order fixes the index order of probabilityGetter, which setIngredientProbabilities
	/// updates in place by position.
	/// </summary>
	List<string> ingredientKeys;
	List<string> equipmentKeys;
	/// <summary>
	/// Sprite names of helmet equipment in table order, duplicates included;
	/// getHelmetSpriteForGiver picks from it by index.
	/// </summary>
	List<string> helmetSprites;

	/// <summary>
	/// Six lists, one per category index, built in load from every parsed equipment item.
	/// </summary>
	public List<List<InventoryItemEquipment>> equipmentsByCategory;
	List<InventoryItemIngredient> ingredientList;
	/// <summary>
	/// For each ingredient, the largest count any single recipe asks for, or 0 when no recipe uses
	/// it.
	/// </summary>
	Dictionary<string, int> maxIngredientNeeded;

	/// <summary>
	/// Set at the end of load; Instance and Awake test it so the tables are not rebuilt.
	/// </summary>
	public bool loaded;
	
	public List<BundlesToLoad> allBundles;

	public BundlesToLoad[] menuBundle;
	
	/// <summary>
	/// One downloadable asset bundle: where to fetch it, its cache version, its load state,
	/// progress and a change callback.
	/// </summary>
	[Serializable]
	public class BundlesToLoad {
		public string iOSName;
		public string androidName;
		/// <summary>
		/// Below -100 the bundle is read from the local AssetBundles folder under
		/// Application.dataPath; otherwise from baseStoragePath. tryLoadAssetbundles also compares
		/// it with the last started mine.
		/// </summary>
		public int tryAfterLevel;

		/// <summary>
		/// Always androidName; it is also the key passed to Caching.IsVersionCached, and an empty
		/// name makes every loader return at once.
		/// </summary>
		public string name {
			get {
				return androidName;
			}
		}
		
		public string url {
			get {
				// Example: tryAfterLevel 3 and androidName "bg1" give baseStoragePath + "android/"
				// + "bg1".
				StringBuilder bd = new StringBuilder();
				if(tryAfterLevel < -100) {
					bd.Append("file://");
					bd.Append(Application.dataPath);
					bd.Append("/AssetBundles/");
				} else {
					bd.Append(baseStoragePath);
				}
				bd.Append(platformString);

				bd.Append(name);
				return bd.ToString();
			}
		}

		/// <summary>
		/// Both download coroutines set it on entry and put it back to 0 when they finish, whether
		/// the request failed or not.
		/// </summary>
		public int loadinInProgress; //0- not, 1 - cache, -1 - url
		public UnityEngine.AssetBundle bundle;

		/// <summary>
		/// Passed to both LoadFromCacheOrDownload and IsVersionCached, so a new value makes the
		/// cached copy count as missing.
		/// </summary>
		public int versionBundle;
		public bool isCached {
			get {
				return Caching.IsVersionCached(name, versionBundle);
			}
		}

		/// <summary>
		/// Returns true when the bundle still needs downloading (a download is started now or
		/// already running) and false when the name is empty or the bundle is cached; callers use
		/// true to stop after one bundle.
		/// </summary>
		public bool tryLoad(MonoBehaviour go) {

			if(string.IsNullOrEmpty(name)) {
				return false;
			}

			if(isCached) {
				return false;
			} else {
				if(loadinInProgress == 0) {
					go.StartCoroutine(downloadAsset());
				}
				return true;
			}
		}

		public List<string> spritenamesToLoad;
		/// <summary>
		/// Holds the request progress (0 to 1) while running, then 200 on success or -200 on error.
		/// </summary>
		public float downloadingStatus;
		
		/// <summary>
		/// notSelected marks bundles not tied to a world; checkTextureLoading treats those as the
		/// secondary download and getContent does not reuse their texture.
		/// </summary>
		public DataForMine.MineBG forWorld;

		/// <summary>
		/// Only fills Unity's cache: it never assigns bundle, so a later canGetBundle call sees
		/// isCached and loads the bundle through downloadAssetAndStore.
		/// </summary>
		IEnumerator downloadAsset() {
			if(string.IsNullOrEmpty(name)) {
				yield break;
			}
			loadinInProgress = -1;
			downloadingStatus = 0;
			WWW www = WWW.LoadFromCacheOrDownload(url, versionBundle);
			while (!www.isDone) {
				downloadingStatus = www.progress;
				// Polls every 0.1 seconds rather than every frame, so downloadingStatus updates at
				// that rate.
				yield return new WaitForSeconds(0.1f);
			}
			if(www.error !=  null) {
				downloadingStatus = -200;
			} else {
				downloadingStatus = 200;
			}
			
			www.Dispose();
			loadinInProgress = 0;
			// Listeners are told after loadinInProgress is back to 0, so a check inside the
			// callback sees the finished state.
			if(somethingChanged != null) {
				somethingChanged();
			}
		}

		/// <summary>
		/// The last texture loaded by getContent; cleared whenever the bundle is unloaded.
		/// </summary>
		private Texture2D cachedContent;

		/// <summary>
		/// Codes: 1 when bundle or texture is already present (or name is empty); -6 while
		/// downloading (-5 + -1); -4 while loading from cache (-5 + 1). Otherwise, given a host, it
		/// starts loading from cache and returns 0, or, if not cached, returns -5 and starts a
		/// download only when canDownload is true. A null host starts nothing.
		/// </summary>
		public int canGetBundle(MonoBehaviour go, bool canDownload) {
			if(bundle != null || cachedContent != null || string.IsNullOrEmpty(name)) {
				return 1;
			} else if(loadinInProgress != 0) {
				return -5 + loadinInProgress;
			} else {
				if(go != null) {
					if(isCached) {
						go.StartCoroutine(downloadAssetAndStore());
					} else if(canDownload) {
						go.StartCoroutine(downloadAsset());
					}
				}
				return isCached ? 0 : -5;
			}
		}

		public Texture2D getContent(string imgName) {
			// A world bundle returns its first loaded texture for any later imgName; a notSelected
			// bundle loads again on each call and replaces cachedContent.
			if(cachedContent != null && forWorld != DataForMine.MineBG.notSelected) {
				return cachedContent;
			}
			if(bundle == null) return null;
			cachedContent = bundle.LoadAsset<Texture2D>(imgName);
			return cachedContent;
		}

		public AudioClip getAudioClip(string audioName, bool unload) {
			if(bundle == null) return null;
			AudioClip clip = bundle.LoadAsset<AudioClip>(audioName);
			// Unload(false) frees the bundle's own data while the clip just loaded stays usable.
			if(unload) {
				bundle.Unload(false);
			}
			return clip;
		}

		/// <summary>
		/// Unload(true) also destroys assets already taken from the bundle, so textures handed out
		/// by getContent become invalid. somethingChanged fires even when nothing was loaded.
		/// </summary>
		public void unloadAll() {
			if(bundle != null) {
				bundle.Unload(true);
				bundle=null;
				cachedContent = null;
			}
			if(somethingChanged != null) {
				somethingChanged();
			}
		}

		/// <summary>
		/// Unload(false) keeps already loaded textures alive and raises no change callback, unlike
		/// unloadAll.
		/// </summary>
		public void weakUnload() {
			if(bundle != null) {
				bundle.Unload(false);
				bundle = null;
				cachedContent = null;
			}
		}
		
		/// <summary>
		/// Same request as downloadAsset but keeps the resulting bundle; it polls every frame
		/// instead of every 0.1 seconds. canGetBundle starts it only for cached bundles.
		/// </summary>
		IEnumerator downloadAssetAndStore()
		{
			if(string.IsNullOrEmpty(name)) {
				yield break;
			}
			loadinInProgress = 1;
			
			downloadingStatus = 0;
			WWW www = WWW.LoadFromCacheOrDownload(url, versionBundle);
			while (!www.isDone) {
				downloadingStatus = www.progress;
				yield return null;
			}
			if(www.error !=  null) {
				bundle = null;
				downloadingStatus = - 200;
			} else {
				bundle = www.assetBundle;
				downloadingStatus = 200;
			}
			
			www.Dispose();
			loadinInProgress = 0;
			
			if(somethingChanged != null) {
				somethingChanged();
			}
		}

		/// <summary>
		/// For menu bundles, Awake sets this to bundleLoadChanged and OnDestroy clears it.
		/// </summary>
		public Action somethingChanged;
		
	}
	
	/// <summary>
	/// Prefix for bundle, HD texture and music downloads; bundle URLs add platformString after it.
	/// </summary>
	public static string baseStoragePath = "https://cdn.example/miners-data/";
	static string platformString = "android/";

	public ResourcesManager() {
	}

	public const int denyLevelRequirement = 90;

	/// <summary>
	/// load reads the entries at indices 0 and 1 as Resources text assets.
	/// </summary>
	public static string[] names = { "ingredients-n", "equipment-n", "levelUps" };
	/// <summary>
	/// Number of HD texture slots checked; texturesToLoad and materials are indexed by these slots
	/// in parallel.
	/// </summary>
	public const int totalTextures = 2;
	public float[] texturePercentFracts = {0.4f, 0.1f};

	static ResourcesManager _instance = null;
	
	/// <summary>
	/// Finds the scene object on first use and returns null when none exists; the found object is
	/// loaded before being returned.
	/// </summary>
	public static ResourcesManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(ResourcesManager)) as ResourcesManager;
				if (_instance == null)
				{
					return null;
				}
				if(!_instance.loaded) {
					_instance.load();
				}
			}
			
			return _instance;
		}
	}

	/// <summary>
	/// Callbacks are detached before unloadAllBundles, because unloadAll fires somethingChanged,
	/// which would otherwise call MinemapSetter.scrollChanged during destruction.
	/// </summary>
	void OnDestroy() {
		_instance = null;
		for(int i=0;i<menuBundle.Length;i++) {
			menuBundle[i].somethingChanged = null;
		}
		unloadAllBundles();
	}

	void bundleLoadChanged() {
		MinemapSetter.scrollChanged();
	}

	/// <summary>
	/// Loads before assigning _instance, so the instance is populated by the time other objects can
	/// reach it.
	/// </summary>
	void Awake() {
		if(!loaded) {
			load();
		}
		_instance = this;
		for(int i=0;i<menuBundle.Length;i++) {
			menuBundle[i].somethingChanged = bundleLoadChanged;
		}
	}

	/// <summary>
	/// The run texture (slot 0) is dropped and memory collected before slot 1 and the shared
	/// texture are set, then memory is collected again; preparBeforeRun performs the reverse steps.
	/// </summary>
	public void unloadAfterRun() {
		DynamicTextuteMaker.instance.unregisterAfterRun();

		preparer.unloadTK2dTexture(0);
		Resources.UnloadUnusedAssets();
		GC.Collect();
		preparer.setTk2dTexture(1, ResourcesPreparer.canHD);
		preparer.setSharedTexture(0);
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	/// <summary>
	/// Frees slot 1 and shared texture 0 and collects memory before the dynamic texture maker is
	/// initialised.
	/// </summary>
	public void preparBeforeRun() {
		preparer.unloadSharedTexture(0);
		preparer.unloadTK2dTexture(1);
		Resources.UnloadUnusedAssets();
		GC.Collect();

		DynamicTextuteMaker.instance.init(ResourcesPreparer.canHD);
	}

	/// <summary>
	/// Registers the mine with the dynamic texture maker, then sets tk2d slot 0, and cleans up
	/// unused assets afterwards.
	/// </summary>
	public void loadBeforRun(DataForMine mine) {
		DynamicTextuteMaker.instance.registerForMine(mine);
		preparer.setTk2dTexture(0, ResourcesPreparer.canHD );
		
		GC.Collect();
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Runs only on a local-area connection and stops at the first menu bundle that is not yet
	/// cached, so at most one new download starts per call.
	/// </summary>
	public void tryLoadMenuBundles() {
		if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
			for(int i=0;i<menuBundle.Length;i++) {
				if(menuBundle[i].tryLoad(this)) {
					break;
				}
			}
		}
	}

	public void unloadMenuBundle() {
		for(int i=0;i<menuBundle.Length;i++) {
			menuBundle[i].weakUnload();
		}
	}

	/// <summary>
	/// True only when canGetBundle returns 1. The call itself may start loading from cache, or
	/// downloading when on a local-area connection, so repeated polling eventually turns true.
	/// </summary>
	public bool haveTextureReady(int index) {
		return menuBundle[index].canGetBundle(this, Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) == 1;
	}

	public Texture2D getMenuTexture(string bgName, int index) {
		if(haveTextureReady(index)) {
			return menuBundle[index].getContent(bgName);
		}
		return null;
	}

	/// <summary>
	/// Considers only bundles whose tryAfterLevel is below the last started mine. The first
	/// uncached one starts downloading and ends the scan; a cached one with sprite names starts the
	/// preparer's world download instead, but only when the preparer is idle and downloadedForWorld
	/// is negative.
	/// </summary>
	public void tryLoadAssetbundles() {
		if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
			bool started = false;
			for(int i=0;i<allBundles.Count && !started;i++) {
				if(allBundles[i].tryAfterLevel < InGameSerializedSingleton<MineManager>.Instance.lastStartedMine) {
					started = allBundles[i].tryLoad(this);
					if(!started && allBundles[i].spritenamesToLoad != null && allBundles[i].spritenamesToLoad.Count > 0) {
						if(!preparer.imagesInProgress && preparer.downloadedForWorld < 0) {
							StartCoroutine(preparer.downloadForWorld(false, allBundles[i].spritenamesToLoad, ResourcesPreparer.canHD));
							started = true;
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the first bundle for the world, or null.
	/// </summary>
	public BundlesToLoad getBundleForWorld(DataForMine.MineBG world) {
		for(int i=0;i<allBundles.Count;i++) {
			if(world == allBundles[i].forWorld) {
				return allBundles[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Unlike getBundleForWorld, unloads every bundle matching the world.
	/// </summary>
	public void unloadBundleForWorld(DataForMine.MineBG world) {
		for(int i=0;i<allBundles.Count;i++) {
			if(world == allBundles[i].forWorld) {
				allBundles[i].unloadAll();
			}
		}
	}

	public void unloadAllBundles() {
		for(int i=0;i<allBundles.Count;i++) {
			allBundles[i].unloadAll();
		}
		for(int i=0;i<menuBundle.Length;i++) {
			menuBundle[i].unloadAll();
		}
	}

	/// <summary>
	/// Returns canGetBundle's code for the first matching bundle, or -50 when no bundle matches.
	/// force is passed as canDownload, so it downloads regardless of the network type.
	/// </summary>
	public int loadTextureForWorld(DataForMine.MineBG world, bool force) {
		for(int i=0;i<allBundles.Count;i++) {
			if(world == allBundles[i].forWorld) {
				return allBundles[i].canGetBundle(this, force);
			}
		}
		return -50;
	}

	public DownloadProgressDisplayerd tmpDownloadProgress;

	/// <summary>
	/// Latched only when freez is true; while latched and freez is false the matching weight stays
	/// set even after loading stops, so the combined figure keeps both parts.
	/// </summary>
	bool worlDownloading;
	bool soundDownloading;
	
	/// <summary>
	/// Combines the world bundle (weight 0.85) with notSelected bundles (weight 0.15); with several
	/// matches the last one's status is used. Returns 100000 when neither part is active and the
	/// raw status when only one is. Example: world 0.5, other done at 200 gives 0.15 + 0.425 =
	/// 0.575. Both 200 gives 200; both -200 gives -200.
	/// </summary>
	public float checkTextureLoading (DataForMine.MineBG world, bool freez = false) {
		float otherStatus = -500;
		float worldStatus = -500;
		float otherWeight = -1;
		float worldWeight = -1;

		for(int i=0;i<allBundles.Count;i++) {
			if(world == allBundles[i].forWorld) {
				if(allBundles[i].loadinInProgress != 0 || (worlDownloading && !freez)) {
					worldWeight = 0.85f;
				}
				if(freez) {
					worlDownloading = worldWeight > 0;
				}
				worldStatus = allBundles[i].downloadingStatus;
			}
			
			if(allBundles[i].forWorld == DataForMine.MineBG.notSelected) {
				if(allBundles[i].loadinInProgress != 0 || (soundDownloading && !freez))  {
					otherWeight = 0.15f;
				}
				if(freez) {
					soundDownloading = otherWeight > 0;
				}
				otherStatus = allBundles[i].downloadingStatus;
			}
		}

		if(otherWeight < 0 && worldWeight < 0) {
			return 100000;
		}

		if(otherWeight < 0) {
			return worldStatus;
		}

		if(worldWeight < 0) {
			return otherStatus;
		}

		// Opposite signs mean one part failed: the failed part counts as complete (1). Example:
		// world -200, other 0.4 gives 0.06 + 0.85 = 0.91.
		if((worldStatus + 0.01f) * (otherStatus + 0.01f) < 0) {
			if(otherStatus < 0) {
				otherStatus = 1;
			}
			if(worldStatus < 0) {
				worldStatus = 1;
			}
		} else	if(worldStatus + otherStatus < 350) {
			if(otherStatus > 1){
				otherStatus = 1;
			}
			if(worldStatus > 1) {
				worldStatus=1;
			}
		}

		return otherStatus * otherWeight + worldStatus * worldWeight;
	}

	/// <summary>
	/// Returns the first matching bundle's content, or null when no bundle matches or the bundle is
	/// not loaded.
	/// </summary>
	public Texture2D getTextureForWorld(DataForMine.MineBG world, string imgName) {
		for(int i=0;i<allBundles.Count;i++) {
			if(world == allBundles[i].forWorld) {
				return allBundles[i].getContent(imgName);
			}
		}
		return null;
	}

	/// <summary>
	/// Downloads only when a file is missing and music is allowed; downloadMusic then also requires
	/// a local-area connection.
	/// </summary>
	public void checkMusic() {
		if(!haveMusicDownloaded && InGameSerializedSingleton<Settings>.Instance.allowedMusic) {
			downloadMusic(false);
		}
	}

	/// <summary>
	/// True only when every name in musicNames exists as a file under the cached music path.
	/// </summary>
	public bool haveMusicDownloaded {
		get {
			for(int i=0;i<musicNames.Length;i++) {
				string path = ResourcesPreparer.cachedMusicPath + musicNames[i];
				if(!File.Exists(path)) {
					return false;
				}
			}
			return true;
		}
	}

	bool musicDownloadingInProgress;

	public bool downloadMusicInProgress {
		get {
			return musicDownloadingInProgress;
		}
	}

	public static string[] musicNames = {"TM-MenuMusic.mp3", "TM-GameMusic.mp3"};

	/// <summary>
	/// Share of overall progress for each file, indexed in parallel with musicNames.
	/// </summary>
	static readonly float[] musicFracts={0.37f, 0.66f};

	/// <summary>
	/// force skips the local-area network check; a download already running blocks a second one.
	/// </summary>
	public void downloadMusic(bool force) {
		if(!musicDownloadingInProgress) {
			if(force || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
				StartCoroutine(musicDownloadCoroutine());
			}
		}
	}

	/// <summary>
	/// Fetches missing files from the last name back to the first; files already present still add
	/// their share. Example: game music done, menu file half done reports 0.66 + 0.5 × 0.37 =
	/// 0.845. On an error allFracts drops to -10 plus the failed file's share, the loop stops, and
	/// the final callback gets a negative value.
	/// </summary>
	IEnumerator musicDownloadCoroutine() {
		if(!musicDownloadingInProgress) {
			bool error = false;
			musicDownloadingInProgress = true;
			float allFracts = 0;
			for(int i=musicNames.Length-1;i>=0 && !error; i--) {
				string path = ResourcesPreparer.cachedMusicPath + musicNames[i];
				if(!File.Exists(path)) {
					StringBuilder sb = new StringBuilder(baseStoragePath);
					sb.Append(musicNames[i]);
					using(WWW www = new WWW(sb.ToString())) {
						// Leaves the loop on completion or as soon as an error appears.
						while(!www.isDone && www.error == null) {
							if(musicDownloading != null) {
								musicDownloading(false, www.progress * musicFracts[i] + allFracts);
							}
							yield return new WaitForSeconds(0.1f);
						}
						yield return www;
						if(www.error != null && www.error.Length > 0) {
							allFracts = -10;
							error = true;
						} else {
							File.WriteAllBytes(path, www.bytes);
						}
					}
				}
				allFracts += musicFracts[i];
			}
			if(!error) {
				InGameSerializedSingleton<Settings>.Instance.allowedMusic = InGameSerializedSingleton<Settings>.Instance.allowedMusic;
			}
			musicDownloadingInProgress = false;
			if(musicDownloading != null) {
				musicDownloading(true, allFracts);
			}
		}

		yield return null;
	}

	/// <summary>
	/// Called with false and a fraction during transfer, then once with true and the final value.
	/// </summary>
	public Action<bool, float>musicDownloading;

	/// <summary>
	/// Parallel with materials by slot: a slot counts as HD in use when its material's main texture
	/// name equals fullTextureName.
	/// </summary>
	public TextureLoadData[] texturesToLoad;
	
	public Material[] materials;


	/// <summary>
	/// loadStart is true per file name while downloadCorutine runs for it; downloaded is set once
	/// the file has been written this session.
	/// </summary>
	Dictionary<string, bool>loadStart;
	Dictionary<string, bool>downloaded;

	public bool downloadingInProgress() {
		bool started = false;
		for(int i=0;i<totalTextures && !started;i++) {
			started=inProgress(i);
		}
		return started || preparer.imagesInProgress;
	}

	/// <summary>
	/// Needs every slot downloaded or already in use, plus the preparer's sprite check.
	/// </summary>
	public bool allDownloaded() {
		for(int i=0;i<totalTextures;i++) {
			if(!isDownloaded(i)) {
				return false;
			}
		}
		if(!preparer.checkAllSprites()) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Stricter than allDownloaded: each material must already show its HD texture, not merely have
	/// the file written.
	/// </summary>
	public bool isHDInUse () {
		for(int i=0;i<totalTextures;i++) {
			if(!isHdInUse(i)) {
				return false;
			}
		}
		if(!preparer.checkAllSprites()) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Starts only the first missing slot; downloadCorutine chains to the remaining ones, and when
	/// no slot is missing the preparer's own check runs instead.
	/// </summary>
	public void tryDownload(bool force) {
		if(downloadingInProgress()) {
			return;
		}
		bool started = false;
		for(int i=0;i<totalTextures && !started;i++) {
			if(!isDownloaded(i)) {
				startDownloadImage(i, false);
				started = true;
			}
		}
		if(!started) {
			Instance.preparer.checkForDownload(false);
		}
	}

	/// <summary>
	/// Out-of-range slots are ignored silently.
	/// </summary>
	void startDownloadImage(int type, bool force) {
		if(type>=0 && type<texturesToLoad.Length) {
			StartCoroutine(downloadCorutine(texturesToLoad[type].fullTextureName, force));
		}
	}

	bool isHdInUse(int type) {
		if(type>=0 && type<texturesToLoad.Length) {
			return (materials[type].mainTexture.name==texturesToLoad[type].fullTextureName);
		} else {
			return false;
		}
	}

	/// <summary>
	/// Uses only the material name and the in-memory downloaded table, not the cache folder on
	/// disk.
	/// </summary>
	bool isDownloaded(int type) {
		if(isHdInUse(type)) {
			return true;
		} else {
			if(type>=0 && type<texturesToLoad.Length && downloaded!=null && downloaded.ContainsKey(texturesToLoad[type].fullTextureName)) {
				return downloaded[texturesToLoad[type].fullTextureName];
			}
		}
		return false;
	}

	bool inProgress(int type) {
		if(type>=0 && type<texturesToLoad.Length && loadStart!=null && loadStart.ContainsKey(texturesToLoad[type].fullTextureName)) {
			return loadStart[texturesToLoad[type].fullTextureName];
		}
		return false;
	}

	public Action<string, float> downloadFileProgress;

	public Action allHDTexturesDownloaded;

	/// <summary>
	/// loadStart prevents a second coroutine for the same file. On success the file is written to
	/// the cache folder and the next missing slot after this one is started; after the last slot
	/// the preparer is asked to download, and allHDTexturesDownloaded fires only when nothing more
	/// started. On error the listener gets -200 and nothing is chained.
	/// </summary>
	IEnumerator downloadCorutine(string fileName, bool force) {
		if(loadStart==null) {
			loadStart = new Dictionary<string, bool>();
		}
		if(loadStart.ContainsKey(fileName)) {
			if(loadStart[fileName]) {
				yield break;
			} else {
				loadStart[fileName]=true;
			}
		} else {
			loadStart.Add(fileName, true);
		}

		StringBuilder downloadString = new StringBuilder(baseStoragePath);
		
		downloadString.Append(fileName);
		
		using(WWW www = new WWW(downloadString.ToString())) {
			while(!www.isDone && www.error == null) {
				if(downloadFileProgress != null) {
					downloadFileProgress(fileName, www.progress);
				}
				yield return new WaitForSeconds(0.1f);
			}
			yield return www;
			if(www.error != null && www.error.Length > 0) {
				if(downloadFileProgress != null) {
					downloadFileProgress(fileName, -200);
				}
			} else {
				
				string myPath = ResourcesPreparer.cachedFolderPath + fileName;
				
				File.WriteAllBytes(myPath, www.bytes);

				if(downloaded==null) {
					downloaded = new Dictionary<string,bool>();
				}

				if(downloaded.ContainsKey(fileName)) {
					downloaded[fileName] = true;
				} else {
					downloaded.Add(fileName, true);
				}
				if(downloadFileProgress != null) {
					downloadFileProgress(fileName, 200);
				}
				// fileName always comes from texturesToLoad through startDownloadImage, so this
				// search finds a slot.
				int myIndex = -2;
				for(int i=0;i<texturesToLoad.Length && myIndex < 0 ;i++) {
					if(fileName == texturesToLoad[i].fullTextureName) {
						myIndex = i;
					}
				}
				bool started = false;
				for(int i=myIndex + 1;i<texturesToLoad.Length && !started;i++) {
					if(!isDownloaded(i)) {
						startDownloadImage(i, force);
						started = true;
					}
				}
				if(!started) {
					if(preparer.checkForDownload(force) > 0) {
						started = true;
						// When the preparer reports work but is not busy, it is told to stop and
						// this waits until downloadedForWorld is negative before asking it again.
						if(!preparer.imagesInProgress) {
							preparer.breakDownloading();
							do {
								yield return null;
							} while (preparer.downloadedForWorld >= 0);
							preparer.checkForDownload(force);
						}
					}
				}
				if(!started) {
					if(allHDTexturesDownloaded != null) {
						allHDTexturesDownloaded();
					}
				}
			}
		}
		// Cleared after both success and error, so a later tryDownload can retry the file.
		loadStart[fileName] = false;
		yield return null;
	}

	public AnimationCurve greatThenLevelCurve;
	public AnimationCurve lessThenLevelCurve;

	/// <summary>
	/// Negative eLevel scores 0 and an exact level scores 50. Otherwise the matching curve is read
	/// at 0.03 per level of difference, times 50, rounded, with negatives clamped to 0; a 10-level
	/// gap reads the curve at 0.3.
	/// </summary>
	int getLevelWeight(int level, int eLevel) {
		if(eLevel<0) {
			return 0;
		}
		if(eLevel>level) {
			int weight = Mathf.RoundToInt(greatThenLevelCurve.Evaluate((eLevel - level)*0.03f)*50);
			if(weight<0) {
				return 0;
			}
			return weight;
		} else if(eLevel<level) {
			int weight = Mathf.RoundToInt(lessThenLevelCurve.Evaluate((level-eLevel)*0.03f)*50);
			if(weight<0) {
				return 0;
			}
			return weight;
		} else {
			return 50;
		}
	}
	
	/// <summary>
	/// Per ingredient, in ingredientKeys order: weight, name and running total of weights.
	/// </summary>
	[HideInInspector]
	public List<Tuple<int, string, int>> probabilityGetter;
	
	[HideInInspector]
	public int probabilityCount;
	
	/// <summary>
	/// Cache key of the last table built; a repeated call with the same key returns early.
	/// </summary>
	[HideInInspector]
	private int probabilitySetForVal = -1;
	
	/// <summary>
	/// Key example: mine 2, dimension 3, rarity 1 gives 8192 + 48 + 1 = 8241; lastMine is used only
	/// in this key. Rarity-7 ingredients weigh 10 when rarity 7 is requested. Others weigh 50 when
	/// sold always or held in this dimension and rarity matches (-1 matches any); all else weighs
	/// 0.
	/// </summary>
	public void	setIngredientProbabilities (int lastMine, int rarity, int dimension) {
		int searchFor = dimension * 16 + lastMine * 4096 + rarity;
		if(probabilityGetter == null) {
			probabilityGetter = new List<Tuple<int, string, int>>(ingredientKeys.Count);
		} else {
			if(probabilitySetForVal == searchFor) {
				return;
			}
		}
		probabilitySetForVal = searchFor;

		// The list is built on the first call and then rewritten in place, keeping indices aligned
		// with ingredientKeys.
		bool first = probabilityGetter.Count != ingredientKeys.Count;
		probabilityCount = 0;
		for(int i=0;i<ingredientKeys.Count;i++) {
			int probWeight = 0;
			if(ingredients[ingredientKeys[i]].itemRarity == 7 && rarity == 7) {
				probWeight = 10;
			} else if(ingredients[ingredientKeys[i]].alwaysInShop || InventoryOfItems.Instance.anyContained(InventoryControler.getDimensionedID(ingredientKeys[i], dimension))) {
				if(rarity == -1 || ingredients[ingredientKeys[i]].itemRarity == rarity) {
					probWeight = 50;
				}
			}
			probabilityCount += probWeight;

			if(first) {
				probabilityGetter.Add(new Tuple<int, string, int>(probWeight, ingredientKeys[i], probabilityCount));
			} else {
				probabilityGetter[i].Value1 = probWeight;
				probabilityGetter[i].Value2 = ingredientKeys[i];
				probabilityGetter[i].Value3 = probabilityCount;
			}
		}
	}

	/// <summary>
	/// Steps down from the last unlocked dimension while its base requirement exceeds level + 2,
	/// stopping at 1, then looks for a generable special recipe whose result requirement is within
	/// 2 levels; getRandomSpecialRecipe uses the same filter.
	/// </summary>
	public bool haveAnySpecialRecipe(int level) {
		int maxDimensTried = InGameSerializedSingleton<MineManager>.Instance.getLastUnlockedDimension;
		while(EquipmentItemData.recomputeLevelRequirement(1, maxDimensTried) > level + 2 && maxDimensTried > 1) {
			maxDimensTried--;
		}
		for(int i=0;i < specialRecipes.Count;i++) {
			if(Mathf.Abs(EquipmentItemData.recomputeLevelRequirement(equipments[specialRecipes[i].result].LevelLimit, maxDimensTried) - level) < 3) {
				if(InventoryOfRecipes.Instance.canGenerate(InventoryControler.getDimensionedID(specialRecipes[i].name, maxDimensTried))) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Collects every dimensioned recipe ID passing the haveAnySpecialRecipe filter and returns one
	/// uniformly, or null.
	/// </summary>
	public string getRandomSpecialRecipe(int level) {
		int maxDimensTried = InGameSerializedSingleton<MineManager>.Instance.getLastUnlockedDimension;
		while(EquipmentItemData.recomputeLevelRequirement(1, maxDimensTried) > level + 2 && maxDimensTried > 1) {
			maxDimensTried--;
		}
		List<string>specialRecepies = new List<string>();
		for(int i=0;i < specialRecipes.Count;i++) {
			if(Mathf.Abs(EquipmentItemData.recomputeLevelRequirement(equipments[specialRecipes[i].result].LevelLimit, maxDimensTried) - level) < 3) {
				string recipeId = InventoryControler.getDimensionedID(specialRecipes[i].name, maxDimensTried);
				if(InventoryOfRecipes.Instance.canGenerate(recipeId)) {
					specialRecepies.Add(recipeId);
				}
			}
		}
		if(specialRecepies.Count > 0) {
			return specialRecepies[UnityEngine.Random.Range(0, specialRecepies.Count)];
		}
		return null;
	}

	/// <summary>
	/// Over dimensions 1 to the last unlocked, keeps the recipe IDs whose requirement is nearest
	/// the level, ties included. A recipe stops trying higher dimensions once its requirement
	/// passes the level. Example at level 10: requirements 8 then 14 keep the first (difference 2)
	/// and then break. With checkHave false, canGenerate is skipped.
	/// </summary>
	public string getMoreClosestSpecialRecipe(int level, bool checkHave) {
		int maxDimensTried = InGameSerializedSingleton<MineManager>.Instance.getLastUnlockedDimension;
		List<string>specialRecepies = new List<string>();
		int minDiff = -1;
		for(int i=0;i < specialRecipes.Count;i++) {
			InventoryItemEquipment item = equipments[specialRecipes[i].result];
			for(int j=1;j<=maxDimensTried;j++) {
				int usedLvl = EquipmentItemData.recomputeLevelRequirement(item.LevelLimit, j);
				int diff = Mathf.Abs(usedLvl - level);
				if(minDiff < 0) {
					string recipeId = InventoryControler.getDimensionedID(specialRecipes[i].name, j);
					if(!checkHave || InventoryOfRecipes.Instance.canGenerate(recipeId)) {
						specialRecepies.Add(recipeId);
						minDiff = diff;
					}
				} else {
					if(minDiff == diff) {
						string recipeId = InventoryControler.getDimensionedID(specialRecipes[i].name, j);
						if(!checkHave || InventoryOfRecipes.Instance.canGenerate(recipeId)) {
							specialRecepies.Add(recipeId);
						}
					} else if(minDiff > diff) {
						string recipeId = InventoryControler.getDimensionedID(specialRecipes[i].name, j);
						if(!checkHave || InventoryOfRecipes.Instance.canGenerate(recipeId)) {
							specialRecepies.Clear();
							specialRecepies.Add(recipeId);
							minDiff = diff;
						}
					}
				}
				if(usedLvl > level) {
					break;
				}
			}
		}
		if(specialRecepies.Count > 0) {
			return specialRecepies[UnityEngine.Random.Range(0, specialRecepies.Count)];
		}
		return null;
	}

	/// <summary>
	/// load also touches InventoryOfItems.Instance, through setIngredientProbabilities, for
	/// ingredients not always in the shop.
	/// </summary>
	public void load() {

		InventoryItem.nullInventoryItem = ScriptableObject.CreateInstance<InventoryItemIngredient>();
		InventoryItem.nullInventoryItem.IngameName = string.Empty;

		TextAsset csvFile = Resources.Load<TextAsset>(names[0]);

		if (csvFile != null)
		{
			ingredients = parseIngredients(csvFile.text);
			ingredientKeys = new List<string>(ingredients.Keys);
			ingredientList = new List<InventoryItemIngredient>(ingredients.Count);
			
			maxIngredientNeeded = new Dictionary<string, int>();
			foreach(InventoryItemIngredient ingr in ingredients.Values) {
				ingredientList.Add(ingr);

				maxIngredientNeeded.Add(ingr.name, 0);

				// The description key set by fillItemField is blanked when the Language table has
				// no such key.
				if(!Language.ExistKey(ingr.Description)) {
					ingr.Description = string.Empty;
				}

				if(!ingredientSprites.containSprite(ingr.SpriteName)) {
					ingr.SpriteName = defaultIngredientSprite;
				}
			}
			// Builds an initial table for dimension 1 across all rarities, so probabilityGetter
			// exists before the first random pick.
			setIngredientProbabilities(0, -1, 1);

		}

		Resources.UnloadAsset(csvFile);
		
		csvFile = null;
		
		equipmentsByCategory = new List<List<InventoryItemEquipment>>();
		
		// One list per category index; parseEqItem only produces six categories.
		for(int i=0;i<6;i++) {
			equipmentsByCategory.Add(new List<InventoryItemEquipment>());
		}
		
		csvFile = Resources.Load<TextAsset>(names[1]);
		
		if (csvFile != null)
		{
			equipments = parseEquipment(csvFile.text);
			equipmentKeys = new List<string>(equipments.Keys);
			helmetSprites = new List<string>();
			foreach(InventoryItemEquipment eq in equipments.Values) {
				if(!itemSprites.containSprite(eq.SpriteName)) {
					eq.SpriteName = defaultEquipmentSprite[(int)eq.Category];
				}
				
				if(eq.Category == EquipmentInventory.CATEGORIES.HELMET) {
					helmetSprites.Add(eq.SpriteName);
				}

				equipmentsByCategory[(int)eq.Category].Add(eq);
			}

		}
		
		// csvFile still holds the equipment text, so recipes come from the same rows: a row that
		// names known ingredients in its ingredient columns also becomes a recipe for that item.
		if (csvFile != null)
		{
			recipes = parseRecipes(csvFile.text, ingredients, equipments);
			
			specialRecipes = new List<InventoryItemSpecialRecipe>();
			
			foreach(InventoryItemRecipe recp in recipes.Values) {
				// These keys exist because parseRecipe rejects rows whose ingredients are not in
				// the table; item3 may be null and is checked first.
				if(maxIngredientNeeded[recp.item1] < recp.item1Count) {
					maxIngredientNeeded[recp.item1] = recp.item1Count;
				}
				if(maxIngredientNeeded[recp.item2] < recp.item2Count) {
					maxIngredientNeeded[recp.item2] = recp.item2Count;
				}
				if(recp is InventoryItemSpecialRecipe) {
					InventoryItemSpecialRecipe srp = recp as InventoryItemSpecialRecipe;
					if(srp.item3 != null && maxIngredientNeeded[srp.item3] < srp.item3Count) {
						maxIngredientNeeded[srp.item3] = srp.item3Count;
					}

					specialRecipes.Add(srp);

				}
			}

		}

		Resources.UnloadAsset(csvFile);

		csvFile = null;

		loaded = true;
	}

	public int helmetCount {
		get {
			return helmetSprites.Count;
		}
	}

	/// <summary>
	/// Eight consecutive giver ids share a helmet: giverId 19 &gt;&gt; 3 gives index 2.
	/// Out-of-range indices fall back to 0, so at least one helmet must exist.
	/// </summary>
	public string getHelmetSpriteForGiver(int giverId) {
		int helmetIndex = giverId >> 3;
		if(helmetIndex<0) {
			helmetIndex = 0;
		}
		if(helmetIndex >= helmetSprites.Count) {
			helmetIndex = 0;
		}
		return helmetSprites[helmetIndex];
	}

	/// <summary>
	/// Throws for names not in the ingredient table, as a Dictionary indexer does.
	/// </summary>
	public int maxNeededForIngredient(string ingredientName) {
		return maxIngredientNeeded[ingredientName];
	}

	/// <summary>
	/// Scans dimensions downward while no lower match is found, considering only canInTreasure
	/// items in dimensions whose base requirement is within reach. An exact level match returns
	/// immediately; equal candidates are replaced with probability 350/1001. Example: level 10 with
	/// lower 8 and upper 11 picks the upper. With lower 6 and upper 13 and maxLevelUpper 2, the
	/// upper is closer but too far, so the lower wins.
	/// </summary>
	public DimensionedInventoryItem getEquipmentInCategory(int category, int maxLevelUpper = 2) {
		DimensionedInventoryItem bestUnder = null;
		DimensionedInventoryItem bestUpper = null;
		int level = InGameSerializedSingleton<LevelManager>.Instance.CurrentLevel;
		if(level < 1) {
			level = 1;
		}
		for(int i=InGameSerializedSingleton<MineManager>.Instance.getLastUnlockedDimension;i>0 && bestUnder == null && (bestUpper == null || bestUpper.levelLimit <= level + maxLevelUpper); i--) {
			if(EquipmentItemData.recomputeLevelRequirement(1, i)<= level + maxLevelUpper) {
				InventoryItemEquipment exactMatch = null;
				InventoryItemEquipment bestE = null;
				int bestLevelReq = 0;
				InventoryItemEquipment bestU = null;
				int bestUppLevelReq = 0;

				for(int j = 0;j<equipmentsByCategory[category].Count;j++) {
					if(equipmentsByCategory[category][j].canInTreasure) {
						int levelReq = EquipmentItemData.recomputeLevelRequirement(equipmentsByCategory[category][j].LevelLimit, i);
						if(levelReq == level) {
							if(exactMatch == null || UnityEngine.Random.Range(0, 1001) < 350) {
								exactMatch = equipmentsByCategory[category][j];
							}
						}
						if(levelReq < level) {
							if(bestE == null || bestLevelReq < levelReq || (bestLevelReq == levelReq && UnityEngine.Random.Range(0, 1001) < 350)) {
								bestE = equipmentsByCategory[category][j];
								bestLevelReq = levelReq;
							}
						} else if(levelReq > level) {
							if(bestU == null || bestUppLevelReq > levelReq || (bestUppLevelReq == levelReq && UnityEngine.Random.Range(0, 1001) < 350)) {
								bestU = equipmentsByCategory[category][j];
								bestUppLevelReq = levelReq;
							}
						}
					}
				}
				if(exactMatch != null) {
					return DimensionedInventoryItem.createFromItem(exactMatch, i);
				}
				if(bestE != null) {
					bestUnder = DimensionedInventoryItem.createFromItem(bestE, i);
				}
				if(bestU != null) {
					bestUpper = DimensionedInventoryItem.createFromItem(bestU, i);
				}
			}

		}
		
		int diffLvlUpp = bestUpper == null ? 1000 : (bestUpper.levelLimit - level);
		int diffLvlUnder = bestUnder == null ? 1000 : (level - bestUnder.levelLimit);

		if(diffLvlUpp < diffLvlUnder) {
			if(diffLvlUpp <= maxLevelUpper || bestUnder == null) {
				return bestUpper;
			}
		}
		
		return bestUnder;
	}

	/// <summary>
	/// Collects equipment from recipes whose ingredients, and any third ingredient, are held in a
	/// dimension, going down from the last unlocked. The five-item limit is checked only between
	/// dimensions, so one dimension can add more. Recipe results always exist in the equipment
	/// table, so item is not null.
	/// </summary>
	public DimensionedInventoryItem getRandomAvailableEquipment(List<string>blacklisted) {
		int maxDimensions = InGameSerializedSingleton<MineManager>.Instance.getLastUnlockedDimension;
		int maxLevel = InGameSerializedSingleton<LevelManager>.Instance.CurrentLevel;
		List<DimensionedInventoryItem>items = new List<DimensionedInventoryItem>();
		for(int i=maxDimensions;i>0 && items.Count < 5;i--) {
			if(EquipmentItemData.recomputeLevelRequirement(1, i) < maxLevel + 3) {
				foreach(KeyValuePair<string, InventoryItemRecipe>pair in recipes) {
					if(blacklisted == null || !blacklisted.Contains(pair.Value.result)) {
						var item = getEquipmentByName(pair.Value.result);
						bool canCraft = item.canInTreasure
						     && InventoryOfItems.Instance.anyContained(InventoryControler.getDimensionedID(pair.Value.item1, i))
						     && InventoryOfItems.Instance.anyContained(InventoryControler.getDimensionedID(pair.Value.item2, i));
						
						if(canCraft) {
							if(pair.Value is InventoryItemSpecialRecipe) {
								InventoryItemSpecialRecipe srpec = pair.Value as InventoryItemSpecialRecipe;
								canCraft = canCraft && (string.IsNullOrEmpty(srpec.item3) || InventoryOfItems.Instance.anyContained(InventoryControler.getDimensionedID(srpec.item3, i)));
							}
						}
						if(canCraft) {
							items.Add(DimensionedInventoryItem.createFromItem(item, i));
						}
					}
				}
			}
		}

		// With fewer than nine collected items, non-blacklisted common items at the top dimension
		// are added, skipping those already listed.
		if(items.Count < commonEquipment.Length) {
			for(int i=0;i<commonEquipment.Length;i++) {
				if(blacklisted == null || !blacklisted.Contains(commonEquipment[i])) {
					DimensionedInventoryItem ditem = DimensionedInventoryItem.createEquipmentFromName(commonEquipment[i], maxDimensions);
					if(!items.Contains(ditem)) {
						items.Add(ditem);
					}
				}
			}
		}

		int sum = 0;
		List<Tuple<int, DimensionedInventoryItem>> positions = new List<Tuple<int, DimensionedInventoryItem>>();
		int min = 100, max = 1;
		// Items are weighted by getLevelWeight against the player level; if every weight is 0 the
		// level drops by 5 and it retries, until the level would reach -5.
		for(;sum == 0 && maxLevel > -5;maxLevel-=5) {
			for(int i=0;i<items.Count;i++) {
				int itemLevel = items[i].levelLimit;
				if(itemLevel < min){
					min = itemLevel;
				}
				if(itemLevel > max){
					max = itemLevel;
				}
			
				int weight = getLevelWeight(maxLevel, itemLevel);
				if(weight > 0) {
					sum += weight;
					positions.Add(new Tuple<int, DimensionedInventoryItem>(sum, items[i]));
				}
			}
		}
		// No positive weight at any tried level gives this fixed item.
		if(sum==0) {
			return DimensionedInventoryItem.createEquipmentFromName("Wooden helmet", maxDimensions);
		}
		// roll runs from 0 to sum-1, and the first entry whose running total is not below it is
		// returned.
		int roll = UnityEngine.Random.Range(0, sum);
		int l = 0;
		while(positions[l].Value1 < roll) {
			l++;
		}
		return positions[l].Value2;
	}

	/// <summary>
	/// Names passed to createEquipmentFromName; the count of nine also sets the threshold in
	/// getRandomAvailableEquipment.
	/// </summary>
	static string[] commonEquipment={"Basic Clothes", "Worker´s clothes", "Basic helmet", "Wooden helmet", "Old lantern", "Cheap necklace",
	"Basic pickaxe", "Child´s ring", "Cheap ring"};

	public InventoryItemEquipment getEquipmentByName(string itemName) {
		if(equipments.ContainsKey(itemName)) {
			return equipments[itemName];
		}
		return null;
	}

	public bool isEquipment(string itemName) {
		return equipments.ContainsKey(itemName);
	}

	/// <summary>
	/// Ingredients are checked first, so a name present in both tables returns the ingredient.
	/// </summary>
	public InventoryItem getItemByName(string itemName) {
		if(ingredients.ContainsKey(itemName)) {
			return ingredients[itemName];
		} else if(equipments.ContainsKey(itemName)) {
			return equipments[itemName];
		}
		return null;
	}

	public InventoryItemIngredient getIngredientByName(string itemName) {
		if(ingredients.ContainsKey(itemName)) {
			return ingredients[itemName];
		}
		return null;
	}

	/// <summary>
	/// When nothing has weight in the last unlocked dimension, it retries once with the dimension
	/// below, and the result is tagged with the dimension actually used.
	/// </summary>
	public DimensionedInventoryItem getRandomIngredient(int rarity) {
		int dimension = InGameSerializedSingleton<MineManager>.Instance.getLastUnlockedDimension;
		setIngredientProbabilities(InGameSerializedSingleton<MineManager>.Instance.lastStartedMine, rarity, dimension);
		if(probabilityCount < 1 && dimension > 1) {
			dimension--;
			setIngredientProbabilities(InGameSerializedSingleton<MineManager>.Instance.lastStartedMine, rarity, dimension);
		}
		// roll runs from 1 to probabilityCount, and the first entry whose running total reaches it
		// wins. For example, weights 50, 0, 10 give totals 50, 50, 60, so 55 picks the third and
		// the zero-weight entry is never chosen. When every weight is 0, roll is 1, nothing
		// matches, and the result is null.
		int roll = UnityEngine.Random.Range(0, probabilityCount) + 1;
		for(int i=0;i<probabilityGetter.Count;i++) {
			if(roll <= probabilityGetter[i].Value3) {
				return DimensionedInventoryItem.createFromItem(ingredients[probabilityGetter[i].Value2], dimension);
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the internal list itself, so changes made by a caller alter the shared list.
	/// </summary>
	public List<InventoryItemIngredient> getAllIngredients () {
		return ingredientList;
	}

	public int getEquipmentsCoun() {
		return equipments.Count;
	}

	public int getIngredientCount() {
		return ingredients.Count;
	}

	public InventoryItemRecipe getRecipeByName(string name) {
		if(recipes.ContainsKey(name)) {
			return recipes[name];
		}
		return null;
	}

	/// <summary>
	/// Returns the first match in the recipe table's enumeration order, or null.
	/// </summary>
	public InventoryItemRecipe getRecipeForIngredients(string item1, string item2) {
		foreach(InventoryItemRecipe recipe in recipes.Values) {
			if(recipe.isFromIngredient(item1, item2)) {
				return recipe;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Reused buffer: each call clears and refills the same list, so a caller that keeps the result
	/// must copy it. Unknown names are skipped.
	/// </summary>
	List<InventoryItemRecipe>tmpRecileList = null;
	public List<InventoryItemRecipe> getRecipesByNames(List<string>names) {
		if(tmpRecileList == null) {
			tmpRecileList = new List<InventoryItemRecipe>();
		} else {
			tmpRecileList.Clear();
		}
		for(int i=0;i<names.Count;i++) {
			if(recipes.ContainsKey(names[i])) {
				tmpRecileList.Add(recipes[names[i]]);
			}
		}
		return tmpRecileList;

	}

	/// <summary>
	/// Row 0 is the header and is skipped; rows that fail parsing are dropped, and the first recipe
	/// per name wins.
	/// </summary>
	public static Dictionary<string, InventoryItemRecipe> parseRecipes(string csv, Dictionary<string, InventoryItemIngredient>ingredients, Dictionary<string, InventoryItemEquipment> equipments) {
		List<List<string>> lines = parseCSV(csv);
		Dictionary<string, InventoryItemRecipe> recipes = new Dictionary<string, InventoryItemRecipe>();
		for(int i=1;i<lines.Count;i++) {
			InventoryItemRecipe recipe = parseRecipe(lines[i], ingredients, equipments);
			if(recipe != null) {
				if(!recipes.ContainsKey(recipe.name)) {
					recipes.Add(recipe.name, recipe);
				}
			}
		}
		return recipes;
	}
	
	/// <summary>
	/// Column 0 names both recipe and result; columns 3 and 4 hold ingredients, 5 the third one,
	/// and 6 to 8 the counts; rows need 26 columns. Times are minutes converted to seconds: a blank
	/// column 22 gives 15 × 60 = 900.
	/// </summary>
	public static InventoryItemRecipe parseRecipe(List<string>line, Dictionary<string, InventoryItemIngredient> ingredients, Dictionary<string, InventoryItemEquipment> equipments) {
		if(line == null || line.Count < 26 || line[0] == string.Empty || line[3] == string.Empty || line[4] == string.Empty || !ingredients.ContainsKey(line[3])
		   || !ingredients.ContainsKey(line[4]) || !equipments.ContainsKey(line[0])) {
			return null;
		}
		InventoryItemRecipe recipe = null;
		int item3Count = specialTryParse(line[8], 0);
		// A positive third count makes a special recipe. A blank column 5 or "Crystals" leaves
		// item3 null, while an unknown name rejects the whole row.
		if(item3Count > 0) {
			InventoryItemSpecialRecipe srp = UnityEngine.ScriptableObject.CreateInstance<InventoryItemSpecialRecipe>();
			
			srp.item3Count = item3Count;

			bool item3Blank = true;
			
			for(int i=0;i<line[5].Length;i++) {
				if(line[5][i] != ' ' && line[5][i] != '\t' && line[5][i] != '\n' && line[5][i] != '\r') {
					item3Blank = false;
					break;
				}
			}
			if(item3Blank) {
				srp.item3 = null;
			} else if(ingredients.ContainsKey(line[5])) {
				srp.item3 = line[5];
			} else if(line[5] == "Crystals") {
				srp.item3 = null;
			} else {
				return null;
			}
			
			recipe = srp;
		}
		
		if(recipe == null) {
			recipe = UnityEngine.ScriptableObject.CreateInstance<InventoryItemRecipe>();
		}
		recipe.name = line[0];
		recipe.item1 = line[3];
		recipe.item1Count = specialTryParse(line[6], 1);
		recipe.item2 = line[4];
		recipe.item2Count = specialTryParse(line[7], 1);
		recipe.result = line[0];
		
		recipe.CraftingTimeSeconds = specialTryParse(line[22], 15) * 60f;
		
		recipe.ExperimentTime = specialTryParse(line[21], 30) * 60f;
		
		
		return recipe;
	}

	/// <summary>
	/// Skips the header row; duplicate names keep the first row.
	/// </summary>
	public static Dictionary<string, InventoryItemIngredient> parseIngredients(string csv) {
		List<List<string>> lines = parseCSV(csv);
		Dictionary<string, InventoryItemIngredient> ingredients = new Dictionary<string, InventoryItemIngredient>();
		for(int i=1;i<lines.Count;i++) {
			InventoryItemIngredient ingredient = parsetIngredientItem(lines[i]);
			if(ingredient != null) {
				if(ingredients.ContainsKey(ingredient.name)) {
					continue;
				}
				ingredients.Add(ingredient.name, ingredient);
			}
		}
		return ingredients;
	}

	/// <summary>
	/// Needs 14 columns with non-empty columns 0, 1 and 4. Flag columns count only when they parse
	/// to exactly 1, and takenScore defaults to 10.
	/// </summary>
	private static InventoryItemIngredient parsetIngredientItem(List<string> line) {
		if(line == null || line.Count < 14 || line[0] == string.Empty || line[1] == string.Empty || line[4] == string.Empty) {
			return null;
		}
		InventoryItemIngredient item = UnityEngine.ScriptableObject.CreateInstance<InventoryItemIngredient>();
		fillItemField(item, line, 5, 14);
		int takenScore = 0;
		if(int.TryParse(line[8], out takenScore)) {
			item.takenScore = takenScore;
		} else {
			item.takenScore = 10;
		}
		item.alwaysInShop = specialTryParse(line[6], 0) == 1;
		item.sellCost = specialTryParse(line[10], 1);
		item.buyCrystalCost = specialTryParse(line[11], 0);
		item.fromStone = specialTryParse(line[12], 0) == 1;
		item.itemRarity = specialTryParse(line[13], 0);
		return item;
	}

	/// <summary>
	/// Rating parsed by fillItemField is overwritten with 0 for every equipment item.
	/// </summary>
	public static Dictionary<string, InventoryItemEquipment> parseEquipment(string csv) {
		List<List<string>> lines = parseCSV(csv);
		Dictionary<string, InventoryItemEquipment> items = new Dictionary<string, InventoryItemEquipment>();
		for(int i=1;i<lines.Count;i++) {
			InventoryItemEquipment item = parseEqItem(lines[i]);
			if(item != null) {
				item.Rating = 0;
				if(items.ContainsKey(item.name)) {
					continue;
				}
				items.Add(item.name, item);
			}
		}
		return items;
	}

	/// <summary>
	/// Needs 28 columns with a name and a non-empty column 12; an empty display name is replaced so
	/// fillItemField can index it. LevelLimit is column 15 minus 1, so "5" gives 4 and blank gives
	/// 0. Unknown category text drops the row.
	/// </summary>
	private static InventoryItemEquipment parseEqItem(List<string>line) {
		if(line == null || line.Count < 28 || line[0] == string.Empty) {
			return null;
		}
		if(line[12] == string.Empty) {
			return null;
		}
		InventoryItemEquipment item = UnityEngine.ScriptableObject.CreateInstance<InventoryItemEquipment>();
		if(line[1] == string.Empty) {
			line[1] = "missing-item-id";
		}
		fillItemField(item, line, 23, 25);
		switch (line[2]) {
			case "body": item.Category = EquipmentInventory.CATEGORIES.CLOTHES; break;
			case "helmet": item.Category = EquipmentInventory.CATEGORIES.HELMET; break;
			case "lantern": item.Category = EquipmentInventory.CATEGORIES.LANTERN; break;
			case "necklace": item.Category = EquipmentInventory.CATEGORIES.MAGIC; break;
			case "pickaxe": item.Category = EquipmentInventory.CATEGORIES.PICKAXE; break;
			case "ring": item.Category = EquipmentInventory.CATEGORIES.RING; break;
			default: return null;
		}
		item.MaxDurability = specialTryParse(line[16], 20);
		item.HealthModifier = specialTryParse(line[10], 1);
		item.MagicModifier = specialTryParse(line[11], 1);
		item.defaultEffect = specialTryParse(line[24], -1);
		item.LevelLimit = specialTryParse(line[15], 1) - 1;
		item.repairCoins = specialTryParse(line[17], 20);
		item.repairCost = specialTryParse(line[18], 2);
		item.commonMagicDust = specialTryParse(line[19], 1);
		item.enhanceCoins = specialTryParse(line[20], 135);
		item.canInTreasure = specialTryParse(line[27], 0) == 1;
		
		return item;
	}

	/// <summary>
	/// Returns defaultValue for blank, non-numeric or out-of-range text.
	/// </summary>
	public static int specialTryParse(string s, int defaultValue) {
		int value = 0;
		if(int.TryParse(s, out value)) {
			return value;
		}
		return defaultValue;
	}

	/// <summary>
	/// Same fallback rule as specialTryParse, for 64-bit values.
	/// </summary>
	public static long specialTryParseLong(string s, long defaultValue) {
		long value = 0;
		if(long.TryParse(s, out value)) {
			return value;
		}
		return defaultValue;
	}

	private static void fillItemField(InventoryItem item, List<string> data, int ratingPos, int spriteNamePos) {
		item.name = data[0];
		item.IngameName = data[1];
		item.Description = item.IngameName + "_desc";
		if(data.Count <= spriteNamePos || string.IsNullOrEmpty(data[spriteNamePos])) {
			item.SpriteName = item.IngameName;
			if(item.SpriteName[0] == '@') {
				item.SpriteName = item.SpriteName.Substring(1);
			}
		} else {
			item.SpriteName = data[spriteNamePos];
		}

		int buyPrice = 0;

		if(int.TryParse(data[9], out buyPrice)) {
			item.BuyPrice = buyPrice;
		} else {
			item.BuyPrice = 50;
		}


		int rating = 0;
		if (int.TryParse(data[ratingPos], out rating))
		{
			item.Rating = rating;
		}
		else
		{
			item.Rating = 0;
		}
	}

	/// <summary>
	/// Commas and newlines inside quotes do not split. start never passes csv.Length, so a final
	/// row is always added: "a,b\n" yields ["a","b"] and a row holding one empty cell, which the
	/// row parsers reject as too short.
	/// </summary>
	public static List<List<string>> parseCSV(string csv)
	{
		// Set up our lines and line variables (one for the parser, one for us to use)
		var lines = new List<List<string>>();
		var line = new List<string>();

		// Set up some book keeping variables
		var open = 0;
		var start = 0;
		// Loop through the file's contents
		for (var i = 0; i < csv.Length; i++)
		{
			// Check if we're in quotes
			if (csv[i] == '"')
			{
				// Increase the open count to show that we're starting a quote
				if(open == 0) {
					open++;
				} else {
					open--;
				}
			}
			else if (open == 0)
			{
				if (csv[i] == ',')
				{
					// Get our value from between the prior ',' or '\n' and us
					line.Add(StripQuotes(csv.Substring(start, (i - start))));
					start = i + 1;
				}
				else if (csv[i] == '\n')
				{
					var len = i;
					// accounts for windows \r\n line endings
					if (csv[i - 1] == '\r')
					{
						len--;
					}

					line.Add(StripQuotes(csv.Substring(start, len - start)));

					start = i + 1;
					lines.Add(line);
					line = new List<string>();

				}
			}
		}

		// If our start line is not longer than the number of characters, we need to add
		// One more cell to our output to account for any un-added text.
		if (start <= csv.Length)
		{
			line.Add(StripQuotes(csv.Substring(start, csv.Length - start)));
			lines.Add(line);
		}

		// Plop our output on the pile of lines
		return lines;
	}
	
	/// <summary>
	/// Drops the outer quotes only when the cell starts with one, then collapses each doubled quote
	/// to one: a cell holding "say ""hi""" becomes say "hi".
	/// </summary>
	static string StripQuotes(string input)
	{
		if(input.Length<1 || input[0]!='"') {
			return input;
		}
		string unquoted = string.Empty;
		bool open = false;
		for(int i=1; i<input.Length-1; i++) {
			string ch = input[i].ToString();
			if(ch=="\"") {
				if(open) {
					unquoted+=ch;
				}
				open=!open;
			} else {
				unquoted += ch;
			}
		}
		return unquoted;
	}
}
