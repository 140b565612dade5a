/*
 * Drives a loading scene. LoadLevel stores the target and opens the "load" scene, whose Load
 * component then loads the target asynchronously while sliding a "loader" object and updating a
 * percent text. The first time a Load starts during the run it loads the main menu instead,
 * because the static firstRun is still false.
 */
using UnityEngine;
using System.Collections;

public class Load : MonoBehaviour {

    public GameObject loader;
    public GameObject loadingPercentProgressText;
    public GameObject loadingNoPRO;

    /// <summary>
    /// Static, so it stays set across scene loads for the rest of the run.
    /// </summary>
    static bool firstRun = false;
    static float loaderPositionY = 1.45f;
    static string levelToLoad_;
    static AsyncOperation asyncOperation;

	// Use this for initialization
    IEnumerator Start() {
        yield return null;

        if (!firstRun) {
            firstRun = true;
            yield return StartCoroutine(StartLoadingLevelAsync(_g.sceneNameMainMenu));
        }
        else {
            yield return StartCoroutine(StartLoadingLevelAsync(levelToLoad_));
        }
    }

    static public void LoadLevel(string levelToLoad) {
        levelToLoad_ = levelToLoad;
        Application.LoadLevel("load");
    }

    /// <summary>
    /// Objects are found by name, so either may be absent. After a fixed 2-second pause the load
    /// starts and progress is polled every 0.1 s. The loader slides from x -5.4 to 0; progress 0.5
    /// puts it at -2.7 and shows "50 %".
    /// </summary>
    static public IEnumerator StartLoadingLevelAsync(string level)
    {
        GameObject loader = GameObject.Find("loader");
        if (loader != null) {
            // With t at 0, Lerp returns -5.4, the start position.
            loader.transform.position = new Vector3(Mathf.Lerp(-5.4f, 0f, 0f), loaderPositionY, -1);
        }

        yield return new WaitForSeconds(2);

        asyncOperation = Application.LoadLevelAsync(level);

        GameObject GOloadingPercentProgressText = GameObject.Find("loadingPercentProgressText");
        TextMesh loadingPercentProgressText = null;

        if (GOloadingPercentProgressText != null) {
            loadingPercentProgressText = GOloadingPercentProgressText.GetComponent<TextMesh>();
        }

        while (!asyncOperation.isDone) {
            if (loader != null) {
                loader.transform.position = new Vector3(Mathf.Lerp(-5.4f, 0f, asyncOperation.progress), loaderPositionY, -1);
            }
            if (GOloadingPercentProgressText != null) {
                loadingPercentProgressText.text = (int)(asyncOperation.progress * 100) + " %";
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
}
