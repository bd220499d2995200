/*
 * Shows a pooled loading overlay kept in one static instance. Show pops it from the pool and puts
 * it on top of the layer stack, Remove asks the layer manager to remove it, and when the removal
 * effect finishes its destroy method runs. Remove acts on the instance from the latest Show.
 */
using peldador.NewToyWars.Destroyer;
using peldador.NewToyWars.Attributes;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using UnityEngine;
using peldador.NewToyWars.Loading;

namespace peldador.MedievalToyWars.Views
{
	[PoolElementDescriptor("Prefabs/Views/MiniLoadingView", 1, null)]
	public class MiniLoadingView : IInputReceivable
	{
		private BaseObjectDestroyMethod mDestroyMethod;

		private static MiniLoadingView sInstance;
		
		private void Awake()
		{
			mDestroyMethod = GetComponent<BaseObjectDestroyMethod>();
		}

		public override void OnStart () {}
		
		public override void OnLayerEffectFinished(bool removing)
		{
			if (removing)
			{
				mDestroyMethod.Destroy();
			}
		}
		
		private void RemoveView()
		{
			LayerManager.Instance.RemoveLayer(gameObject);
		}

		public static void Show()
		{
			sInstance = PoolManager.Instance.PopWithoutPoolElement<MiniLoadingView>();
			
			LayerManager.Instance.AddLayerOnTop(sInstance.gameObject, true);
		}

		public static void Remove()
		{
			sInstance.RemoveView();
		}
	}
}
