/*
 * On start, passes UnloadLevel to the shared LoadingScreen's LoadFake. UnloadLevel unloads the
 * levelName scene, frees unused assets, then hides the loading screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using WelbeVel;
using WelbeVel.LoadingScreen;

public class StartFakeLoading : MonoBehaviour {

    public string levelName = "FakeLoading";

	// Use this for initialization
	void Start () {
        Singleton<LoadingScreen>.Instance.LoadFake(UnloadLevel, true);
	}

    void UnloadLevel()
    {
        Debug.Log("StartFakeLoading - UnLoadLevel");
        SceneManager.UnloadScene(levelName);
        Resources.UnloadUnusedAssets();
        Singleton<LoadingScreen>.Instance.HideLoadingScreen();
    }
}
