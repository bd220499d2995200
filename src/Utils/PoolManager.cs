using System;
using System.Collections.Generic;
using peldador.NewToyWars.Destroyer;
using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// Pools of copies of a prefab, kept inactive under this object (which survives scene loads).
	/// A type's pool is made on its first pop from its PoolElementDescriptor; named pools are made
	/// with CreatePool or on their first pop from a prefab path. A pool grows when it is empty. A popped object is activated, so its
	/// OnEnable runs, and stays under this object unless its user moves it.
	/// </summary>
	public class PoolManager : MonoBehaviour
	{
		internal class Pool
		{
			private readonly GameObject mPrefab;
			private readonly Transform mContainer;
			private readonly Stack<PoolElement> mAvailableElements = new Stack<PoolElement>();

			public Pool(GameObject prefab, int capacity, Transform container)
			{
				mPrefab = prefab;
				mContainer = container;
				for (int i = 0; i < capacity; i++)
				{
					Release(CreateElement());
				}
			}

			public GameObject Pop()
			{
				PoolElement element = null;
				// Elements moved into a scene are destroyed with it and are skipped here.
				while (element == null && mAvailableElements.Count > 0)
				{
					element = mAvailableElements.Pop();
				}
				if (element == null)
				{
					element = CreateElement();
				}
				element.gameObject.SetActive(true);
				return element.gameObject;
			}

			public void Release(PoolElement element)
			{
				element.gameObject.SetActive(false);
				element.transform.parent = mContainer;
				mAvailableElements.Push(element);
			}

			/// <summary>
			/// The copy is made inactive, so it has its PoolElement and its destroy method before
			/// its Awake runs at the first pop.
			/// </summary>
			private PoolElement CreateElement()
			{
				bool prefabWasActive = mPrefab.activeSelf;
				mPrefab.SetActive(false);
				GameObject elementObject = (GameObject)Instantiate(mPrefab);
				mPrefab.SetActive(prefabWasActive);
				elementObject.transform.parent = mContainer;
				PoolElement element = elementObject.GetComponent<PoolElement>();
				if (element == null)
				{
					element = elementObject.AddComponent<PoolElement>();
				}
				element.Pool = this;
				if (elementObject.GetComponent<BaseObjectDestroyMethod>() == null)
				{
					elementObject.AddComponent<PoolElementDestroyMethod>();
				}
				return element;
			}
		}

		private static PoolManager _sInstance = null;

		private readonly Dictionary<Type, Pool> mDescribedPools = new Dictionary<Type, Pool>();
		private readonly Dictionary<string, Pool> mNamedPools = new Dictionary<string, Pool>();

		public static PoolManager Instance
		{
			get { return _sInstance; }
		}

		/// <summary>
		/// Instance is null until this runs.
		/// </summary>
		public static void Initialize()
		{
			GameObject managerObject = new GameObject(typeof(PoolManager).Name);
			UnityEngine.Object.DontDestroyOnLoad(managerObject);
			_sInstance = managerObject.AddComponent<PoolManager>();
		}

		/// <summary>
		/// Replaces any pool of the same name.
		/// </summary>
		public void CreatePool(string poolName, GameObject prefab, int capacity)
		{
			mNamedPools[poolName] = new Pool(prefab, capacity, transform);
		}

		/// <summary>
		/// T must carry a PoolElementDescriptor.
		/// </summary>
		public T PopWithoutPoolElement<T>() where T : Component
		{
			Pool pool;
			if (!mDescribedPools.TryGetValue(typeof(T), out pool))
			{
				PoolElementDescriptorAttribute descriptor = (PoolElementDescriptorAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(PoolElementDescriptorAttribute));
				pool = new Pool(Resources.Load<T>(descriptor.ResourcePath).gameObject, descriptor.InitialPoolCapacity, transform);
				mDescribedPools[typeof(T)] = pool;
			}
			return pool.Pop().GetComponent<T>();
		}

		/// <summary>
		/// Pops from a pool made with CreatePool.
		/// </summary>
		public T PopWithoutPoolElementOutsideDatabase<T>(string poolName) where T : Component
		{
			return mNamedPools[poolName].Pop().GetComponent<T>();
		}

		/// <summary>
		/// Pops from the named pool, made first from the prefab at resourcePath with capacity copies
		/// when this manager has no pool of that name yet.
		/// </summary>
		public T PopWithoutPoolElementOutsideDatabase<T>(string poolName, string resourcePath, int capacity) where T : Component
		{
			if (!mNamedPools.ContainsKey(poolName))
			{
				CreatePool(poolName, Resources.Load<T>(resourcePath).gameObject, capacity);
			}
			return PopWithoutPoolElementOutsideDatabase<T>(poolName);
		}
	}
}
