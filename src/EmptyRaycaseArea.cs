/*
 * A MaskableGraphic that draws no geometry, so it takes UI raycasts while staying invisible.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmptyRaycaseArea : MaskableGraphic
{
    protected EmptyRaycaseArea()
    {
        useLegacyMeshGeneration = false;
    }
    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        toFill.Clear();
    }
}
