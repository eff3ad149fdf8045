/*
 * Loads every name in Scenes additively as soon as this object wakes. One frame later, it makes
 * the first of those scenes the active scene.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using System.Collections;

public class LoadSceneAdditive : MonoBehaviour {

	public string[] Scenes;

	void Awake()
	{
		StartCoroutine(LoadScenes());
	}

    IEnumerator LoadScenes()
    {
        // An empty array loads nothing and leaves the active scene unchanged.
        if (Scenes.Length > 0)
        {
            SceneManager.LoadScene(Scenes[0], LoadSceneMode.Additive);
            for (int i = 1; i < Scenes.Length; i++)
            {
                SceneManager.LoadScene(Scenes[i], LoadSceneMode.Additive);
            }
            // LoadScene finishes loading only in the next frame, and SetActiveScene needs a loaded
            // scene, so this waits one frame.
            yield return null;
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(Scenes[0]));
        }
    }
}
