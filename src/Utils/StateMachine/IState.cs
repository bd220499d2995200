/*
 * One state of a state machine, run against its owner.
 */
namespace peldador.Utils.StateMachine
{
	public interface IState<TOwner>
	{
		void Run (TOwner owner);
	}
}
