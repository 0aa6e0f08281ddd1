/*
 * Enumerates the four toolbar modes used by the sprite deformer inspector.
 */
using UnityEngine;

namespace Telbevex.SpriteDeformerTools
{

    public enum MainToolBarInspector
    {
        STANDART,
        EDIT_VERTICS,
        EDIT_BOUNDS,
        EDIT_COLOR
    }

}
