using System.Collections.Generic;
using UnityEngine;
using WelbeVel.States.Api;

namespace WelbeVel.States.Impl.Unity
{
	/// <summary>
	/// A MonoBehaviour that runs one state at a time; states are added in order and can be switched
	/// to by that index.
	/// </summary>
	public class StateMachineBase : MonoBehaviour
	{
		protected IState _currentState;
		protected List<IState> _states = new List<IState>();

		/// <summary>
		/// Adds a state; its index is the number of states added before it.
		/// </summary>
		public void AddState(IState state)
		{
			_states.Add(state);
		}

		/// <summary>
		/// Switches to the state added at that index.
		/// </summary>
		public void SwitchState(int index)
		{
			SwitchState(_states[index]);
		}

		/// <summary>
		/// Exits the current state and enters the given one. Null only exits the current state, which
		/// stays the current one.
		/// </summary>
		public void SwitchState(IState state)
		{
			if (_currentState != null)
				_currentState.Exit();
			if (state == null)
				return;
			_currentState = state;
			_currentState.Enter();
		}

		protected virtual void Update()
		{
			if (_currentState != null)
				_currentState.Execute();
		}
	}
}
