namespace WelbeVel.States.Api
{
	/// <summary>
	/// A state of a state machine: entered when switched to, executed each frame while current,
	/// exited when the machine switches away.
	/// </summary>
	public interface IState
	{
		void Enter();
		void Execute();
		void Exit();
	}
}
