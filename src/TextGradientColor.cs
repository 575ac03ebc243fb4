/*
 * A UI mesh effect that recolours a Graphic's vertices with a vertical gradient. Colours run from
 * bottomColor at the lowest vertex to topColor at the highest.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[AddComponentMenu("UI/Effects/Gradient")]

public class TextGradientColor : BaseMeshEffect
{
	[SerializeField]
	private	Color32	topColor	= Color.white;
    [SerializeField]
    private Color32 bottomColor = Color.black;
    
    /// <summary>
    /// Unity calls this whenever the graphic's mesh is rebuilt. The triangle stream is read,
    /// recoloured in place, and written back in place of the original mesh.
    /// </summary>
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
            return;
        
        var vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);
        
        int count = vertexList.Count;
        ApplyGradient(vertexList, 0, count);
        
        vh.Clear();
        vh.AddUIVertexTriangleStream(vertexList);
    }
    
    void ApplyGradient (List<UIVertex> vertexList, int start, int end) {
        if (vertexList.Count <= 0) return;
        
        // Both bounds start from the first vertex, so the else-if branch cannot miss a minimum.
        float bottomY = vertexList[0].position.y;
        float topY = vertexList[0].position.y;
        
        for (int i = start; i < end; ++i) {
            float y = vertexList[i].position.y;
            if (y > topY) {
                topY = y;
            }
            else if (y < bottomY) {
                bottomY = y;
            }
        }
        
        float uiElementHeight = topY - bottomY;
        
        for (int i = start; i < end; ++i) {
            UIVertex uiVertex = vertexList[i];
            // The lerp factor is (y − bottomY) / height. For example, with bottom 0 and top 40, a
            // vertex at y 10 gets 0.25, a quarter of the way toward topColor.
            uiVertex.color = Color32.Lerp (bottomColor, topColor, (uiVertex.position.y - bottomY) / uiElementHeight);
            vertexList[i] = uiVertex;
        }
    }
}
