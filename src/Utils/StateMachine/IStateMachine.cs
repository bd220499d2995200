/*
 * State machine keyed by arbitrary objects: add states with a priority flag, set one, and notify
 * completion.
 */
namespace peldador.Utils.StateMachine
{
	public interface IStateMachine<TOwner>
	{
		object RunningStateKey { get; }

		void AddState (object key, bool isPrioritary, IState<TOwner> state);

		void SetState (object key);

		void NotifyCompletion (object key);
	}
}
