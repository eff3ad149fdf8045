/*
 * Persistent singleton that starts asynchronous loads of a list of scenes. The first scene
 * replaces the open scenes unless additive loading is requested, and the rest are added.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public static SceneLoader Instance;
    void Awake()
    {
        // A later duplicate destroys its own GameObject, so only the first instance survives scene
        // changes.
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(Instance);
        }
    }

    public void LoadScenes(string[] _scenes, bool _loadFirstSceneAdditive = false)
    {
        // _scenes must hold at least one name, because index 0 is read without a check.
        SceneManager.LoadSceneAsync(_scenes[0], _loadFirstSceneAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
        for (int i = 1; i < _scenes.Length; i++)
        {
            SceneManager.LoadSceneAsync(_scenes[i], LoadSceneMode.Additive);
        }
    }
}
