using UnityEngine;

// The download panel of a ResourcesManager: a button that fetches the music and the HD textures, and their progress.
public class DownloadProgressDisplayerd : MonoBehaviour
{
	public ResourcesManager manager;
	public UILabel label;
	public UISprite bar;
	public GameObject button;
	// A file of this tap's downloads failed.
	bool failed;

	void Awake()
	{
		UIEventListener.Get(button).onClick += (go) => { failed = false; manager.downloadMusic(true); manager.tryDownload(true); };
	}

	void OnEnable()
	{
		manager.downloadFileProgress += fileProgress;
		manager.musicDownloading += musicProgress;
	}

	void OnDisable()
	{
		manager.downloadFileProgress -= fileProgress;
		manager.musicDownloading -= musicProgress;
	}

	// 0..1 while loading, 200 when done, -200 on failure.
	void fileProgress(string fileName, float progress)
	{
		show(progress, progress >= 200);
	}

	void musicProgress(bool done, float progress)
	{
		show(progress, done);
	}

	void show(float progress, bool done)
	{
		failed |= progress < 0;
		if (failed)
		{
			label.text = Language.Get("download_failed");
			return;
		}
		bar.fillAmount = done ? 1f : Mathf.Min(progress, 1f);
		label.text = done ? Language.Get("download_done") : string.Format(Language.Get("download_progress"), Mathf.RoundToInt(bar.fillAmount * 100));
	}
}
