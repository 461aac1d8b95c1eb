/*
 * Holds an anchor position for this object, defaulting to Middle.
 */
using UnityEngine;


namespace DrasaNex
{
    [ExecuteInEditMode]
    public class NorsalixUIAnchor : MonoBehaviour
    {
        public UIAnchorPos anchorPos = UIAnchorPos.Middle;
    }
}
