using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

namespace UnityStandardAssets.Utility
{
	/// <summary>
	/// Every entry is scheduled once in Awake, and delays count from then. WaitForSeconds uses
	/// scaled time, so a timeScale of 0 holds pending activations.
	/// </summary>
	public class TimedObjectActivator : MonoBehaviour
	{
		public enum Action
		{
			Activate,
			Deactivate,
			Destroy,
			ReloadLevel,
			Call
		}

		// When you add a new timed event, add it at the end... otherwise people will get very annoyed when the
		// timed events in their levels change to something unexpected

		[System.Serializable]
		public class Entry
		{
			public GameObject target;
			public Action action;
			public float delay;
		}

		[System.Serializable]
		public class Entries
		{
			public Entry[] entries;
		}



		public Entries entries = new Entries();


		private void Awake()
		{
			foreach (var entry in entries.entries)
			{
				switch (entry.action) {
				case Action.Activate:
					StartCoroutine(Activate(entry));
					break;
				case Action.Deactivate:
					StartCoroutine(Deactivate(entry));
					break;
				case Action.Destroy:
					// A delayed Destroy is queued by the engine rather than run by a coroutine.
					Destroy (entry.target, entry.delay);
					break;
				case Action.ReloadLevel:
					StartCoroutine(ReloadLevel(entry));
					break;
				}

			}
		}


		private IEnumerator Activate(Entry entry)
		{
			yield return new WaitForSeconds(entry.delay);
			entry.target.SetActive(true);
		}


		private IEnumerator Deactivate(Entry entry)
		{
			yield return new WaitForSeconds(entry.delay);
			entry.target.SetActive(false);

		}



		private IEnumerator ReloadLevel(Entry entry)
		{
			yield return new WaitForSeconds(entry.delay);
			// Reloads the scene at loaded index 0, which need not be this object's scene.
			SceneManager.LoadScene (SceneManager.GetSceneAt(0).name);
		}
	}
}
