/*
 * Mesh effect that tints UI graphics with a two-color gradient. It first scans the vertex stream
 * for the mesh's extent along the chosen axis. It then recolors each vertex by its normalized
 * position on that axis, shifted by Offset, blending from EndColor at the low edge to StartColor
 * at the high edge.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace PokerKO.UI.Components
{
    [AddComponentMenu("UI/Effects/Gradient")]
    public class TextGradient : BaseMeshEffect
    {
        public enum Type
        {
            Vertical,
            Horizontal,
        }

        [SerializeField] public Type GradientType = Type.Vertical;
        /// <summary>
        /// Subtracted from the normalized position before blending; positive values push more of
        /// the mesh toward EndColor.
        /// </summary>
        [SerializeField, Range(-1.5f, 1.5f)] public float Offset = 0f;
        [SerializeField, FormerlySerializedAs("topColor")] public Color32 StartColor = Color.white;
        [SerializeField, FormerlySerializedAs("bottomColor")] public Color32 EndColor = Color.black;

        public override void ModifyMesh(VertexHelper helper)
        {
            // Inactive effects and empty meshes are left untouched.
            if (!IsActive() || helper.currentVertCount == 0)
            {
                return;
            }

            var vertices = new List<UIVertex>();
            // The triangle stream is used only to find the bounds; colors are written back per
            // vertex through the helper.
            helper.GetUIVertexStream(vertices);

            var count = vertices.Count;
            switch (GradientType)
            {
                case Type.Vertical:
                    var bottomY = vertices[0].position.y;
                    var topY = vertices[0].position.y;
                    var y = 0f;
                    // Vertex 0 seeds both extremes, and the loop compares the rest against it.
                    for (var i = count - 1; i >= 1; --i)
                    {
                        y = vertices[i].position.y;
                        if (y > topY)
                        {
                            topY = y;
                        }
                        else if (y < bottomY)
                        {
                            bottomY = y;
                        }
                    }

                    // Stored as a reciprocal so each vertex needs only a multiply. Example: bottom
                    // 0 and top 40 give 0.025, so a vertex at y 30 with Offset 0 blends 75% of the
                    // way toward StartColor.
                    var yRange = 1f / (topY - bottomY);

                    var uiVertex = new UIVertex();
                    for (var i = 0; i < helper.currentVertCount; ++i)
                    {
                        helper.PopulateUIVertex(ref uiVertex, i);
                        // Color32.Lerp clamps its factor to 0..1, so an Offset of 0.5 makes the
                        // lower half solid EndColor.
                        uiVertex.color = Color32.Lerp(EndColor, StartColor,
                            (uiVertex.position.y - bottomY) * yRange - Offset);
                        helper.SetUIVertex(uiVertex, i);
                    }

                    break;
                case Type.Horizontal:
                    var left = vertices[0].position.x;
                    var right = vertices[0].position.x;
                    var x = 0f;
                    for (var i = count - 1; i >= 1; --i)
                    {
                        x = vertices[i].position.x;
                        if (x > right)
                        {
                            right = x;
                        }
                        else if (x < left)
                        {
                            left = x;
                        }
                    }

                    // Same normalization as the vertical case, with the left edge mapped to
                    // EndColor and the right edge to StartColor.
                    var xRange = 1f / (right - left);
                    var horizontalUiVertex = new UIVertex();
                    for (var i = 0; i < helper.currentVertCount; ++i)
                    {
                        helper.PopulateUIVertex(ref horizontalUiVertex, i);
                        horizontalUiVertex.color =
                            Color32.Lerp(EndColor, StartColor, (horizontalUiVertex.position.x - left) * xRange - Offset);
                        helper.SetUIVertex(horizontalUiVertex, i);
                    }

                    break;
            }
        }
    }
}
