/*
 * Downloads an asset bundle from a fixed URL or Unity's cache and mirrors the progress on a
 * slider. It stores the bundle in the static Asset field, then loads the Menu scene. On error it
 * clears the cache and shows the panel, and Restart reruns the same coroutine.
 */
namespace Assets._Scripts.Start
{
  using System.Collections;
  using UnityEngine;
  using UnityEngine.UI;
  using All.Abstract;

  internal class LoadAssets : MonoBehaviour
  {
    private const string Url = "https://googledrive.com/host/YOUR_FOLDER_ID";
    public static AssetBundle Asset;
    private WWW _download;

    public Slider Slider;
    public Panel Panel;

    public static void Test()
    {
      Asset = WWW.LoadFromCacheOrDownload(Url, 0).assetBundle;
    }

    private IEnumerator Start()
    {
      var time = Time.time;
      _download = WWW.LoadFromCacheOrDownload(Url, 0);

      while (!_download.isDone)
      {
        Slider.value = _download.progress;
        yield return null;
      }

      yield return _download;

      if (_download.error != null)
      {
        _download.Dispose();
        Caching.CleanCache();
        Panel.ShowPanel();
        yield break;
      }

      Asset = _download.assetBundle;
      _download.Dispose();
      Slider.value = 1;

      // If loading finished less than 3 seconds after start, waits 2 more seconds before switching
      // scenes.
      if (time + 3 > Time.time)
      {
        yield return new WaitForSeconds(2);
        print("asdasd");
      }

      yield return Application.LoadLevelAsync("Menu");
    }

    public void Quit()
    {
      Application.Quit();
    }

    public void Restart()
    {
      StartCoroutine(Start());
    }
  }
}
