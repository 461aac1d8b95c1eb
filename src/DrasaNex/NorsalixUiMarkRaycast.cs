/*
 * A maskable UI graphic that builds an empty mesh, so it draws nothing but still occupies a rect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrasaNex
{
    public class NorsalixUiMarkRaycast : MaskableGraphic
    {
        protected NorsalixUiMarkRaycast()
        {
            useLegacyMeshGeneration = false;
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
    }
}
