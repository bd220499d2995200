using System;
using UnityEngine;

namespace peldador.NewToyWars.Serializables
{
    /// <summary>
    /// Esta classe serve para identificar o assetbundle atual
    /// </summary>
	public class BundleIdentifier : ScriptableObject
    {
        [SerializeField]
        [Tooltip("Digite aqui a versão atual do aplicativo")]
        private Single _version;

        /// <summary>
        /// SaveManager.GetVersion uses this value as the fallback when no version has been saved.
        /// </summary>
        public Single Version { get { return this._version; } }
    }
}
