using UnityEngine;

namespace peldador.Utils.Pause
{
	/// <summary>
	/// Pauses with the game every PausableBehaviour under it, the inactive ones included (such as
	/// pooled objects waiting under it).
	/// </summary>
	public class PausableBehaviourGroup : MonoBehaviour
	{
		internal PausableBehaviour[] GetPausableBehaviours()
		{
			return GetComponentsInChildren<PausableBehaviour>(true);
		}
	}
}
