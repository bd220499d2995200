/*
 * Looks up audio clips by alias in a serialized dictionary. An absent alias gives null rather than
 * an exception.
 */
using UnityEngine;
using System.Collections.Generic;
using FullInspector;
using peldador.NewToyWars.Attributes;

namespace peldador.NewToyWars.Serializables
{
	public class Musics : BaseScriptableObject
	{
		[SerializeField]
		private Dictionary<string, AudioClip> _audioClips = new Dictionary<string, AudioClip>();

		public AudioClip GetAudioClip (string alias)
		{
			if (_audioClips.ContainsKey (alias))
			{
				return _audioClips[alias];
			}

			return null;
		}
	}
}
