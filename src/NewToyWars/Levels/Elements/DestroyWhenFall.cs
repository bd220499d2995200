/*
 * Destroys its object once every renderer on it and its children has dropped out of view below the
 * bottom edge of the parent camera.
 */
using System.Collections.Generic;
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements
{
    /// <summary>
    /// Componente que destroi o objeto, assim que ele não estiver sendo mais desenhado pela câmera (devido a sua queda)
    /// </summary>
	[DisallowMultipleComponent]
	public class DestroyWhenFall : MonoBehaviour
	{
        /// <summary>
        /// True only if each renderer is invisible and lies below the camera's y minus half the
        /// drawn height. For example, a camera at y 0 drawing 10 units high puts the edge at -5, so
        /// an unseen renderer at -6 counts. With no renderers it returns true.
        /// </summary>
        public bool NeedsToDestroy
        {
            get
            {
                Vector3 cameraSize = this.mCamera.GetOrtographicDrawingSize();
                List<Renderer> renderers = new List<Renderer>();
                Renderer renderer = this.GetComponent<Renderer>();

                if (renderer != null)
                {
                    renderers.Add(renderer);
                }

                renderers.AddRange(this.GetComponentsInChildren<Renderer>());

                foreach (Renderer childrenRenderer in renderers)
                {
                    if (!childrenRenderer.isVisible)
                    {
                        if (childrenRenderer.transform.position.y >= (this.mCamera.transform.position.y - (cameraSize.y / 2)))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        private Camera mCamera;

		private void Awake()
		{
            this.mCamera = this.gameObject.GetParentCamera(false);
		}

		private void Update()
		{
            if (this.NeedsToDestroy)
            {
                Destroy(this.gameObject);
            }
		}
	}
}
