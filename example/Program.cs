using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using WelbeVel.UI;

namespace Example
{
	/// <summary>
	/// The start: does what Unity does for the game. It registers what each scene holds, loads the
	/// first scene, runs the frame loop and delivers the player's touches given as arguments: a
	/// number runs that many seconds of game time, a name clicks the active UI object of that name.
	/// Then the app closes as Unity closes it.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			GameScenes.Register();
			SceneManager.LoadScene("GUI");
			EngineLoop.Run(1f);

			foreach(string arg in args)
			{
				float seconds;
				if(float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				{
					EngineLoop.Run(seconds);
				}
				else if(!Click(arg))
				{
					Console.WriteLine("No active object named " + arg);
				}
			}

			Console.WriteLine("Open menu: " + (MenuManager.Instance != null ? MenuManager.Instance.CurrentMenuName : "(none)"));
			if(Account.Instance != null)
			{
				Console.WriteLine("Wallet: " + Account.Instance.SoftCurrency + " cash, " + Account.Instance.HardCurrency + " gold");
			}
			Application.Quit();
			return 0;
		}

		/// <summary>
		/// Delivers a pointer click to the active object of that name, as the EventSystem would, then
		/// runs one frame.
		/// </summary>
		public static bool Click(string name)
		{
			GameObject target = GameObject.Find(name);
			if(target == null)
			{
				return false;
			}
			Console.WriteLine("Click: " + name);
			ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
			EngineLoop.RunFrame(1f / 30f);
			return true;
		}
	}
}
