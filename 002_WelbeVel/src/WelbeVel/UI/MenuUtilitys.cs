/*
 * Calls menu lifecycle methods on a transform's components by reflection. The state overload maps
 * each MenuState to its interface and method name, and the generic overload invokes that method on
 * every component implementing the interface.
 */
using UnityEngine;

namespace WelbeVel.UI
{
	public static class MenuUtilitys
	{
		public static void InterfaceFunctionCall(Transform transform, MenuState state)
		{
			switch(state)
			{
			case MenuState.Open:
			{
				InterfaceFunctionCall<IMenuOpen>(transform, "MenuOpen");
				break;
			}
			case MenuState.Close:
			{
				InterfaceFunctionCall<IMenuClose>(transform, "MenuClose");
				break;
			}
			case MenuState.Disable:
			{
				InterfaceFunctionCall<IMenuDisable>(transform, "MenuDisable");
				break;
			}

			}
		}

		public static void InterfaceFunctionCall<T>(Transform transform, string methodName, object[] paratmeters = null) where T : class
		{
			T[] components = transform.GetComponents<T>();

			if(components == null)
			{
				return;
			}

			// The name is looked up on the interface type; a name it lacks yields null and the
			// call does nothing.
			System.Reflection.MethodInfo methodInfo = typeof(T).GetMethod(methodName);

			if(methodInfo == null)
			{
				return;
			}
			foreach(T c in components)
			{
				if(components != null)
				{
					methodInfo.Invoke(c, paratmeters);
				}
			}
		}
	}
}
