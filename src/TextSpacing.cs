/*
 * Adds letter spacing to a Text on the same object. The effect reads the triangle vertex stream,
 * divides it into six-vertex character quads for each newline-separated line, and moves each
 * character right by _textSpacing times its index in the line.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    public float _textSpacing = 1.0f;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive() || vh.currentVertCount == 0)
            return;

        Text txtComponent = GetComponent<Text>();
        if (txtComponent == null)
        {
            Debug.LogError("Missing Text component");
            return;
        }

        List<UIVertex> vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);
        int vertexCount = vh.currentIndexCount;
        string[] splitStr = txtComponent.text.Split('\n');
        Line[] lines = new Line[splitStr.Length];

        for (int i = 0; i < lines.Length; i++)
        {
            if (i == 0)
            {
                // Each line except the last counts one extra character for its newline, which also
                // takes up a quad.
                lines[i] = new Line(0, splitStr[i].Length + 1);
            }
            else if (i > 0 && i < lines.Length - 1)
            {
                lines[i] = new Line(lines[i - 1].EndVertexIndex + 1, splitStr[i].Length + 1);
            }
            else
            {
                lines[i] = new Line(lines[i - 1].EndVertexIndex + 1, splitStr[i].Length);
            }
        }

        for (int i = 0; i < lines.Length; i++)
        {
            // Starting six vertices in leaves each line's first character where it is.
            for (int j = lines[i].StartVertexIndex + 6; j <= lines[i].EndVertexIndex; j++)
            {
                if (j >= 0 && j < vertexList.Count)
                {
                    UIVertex uiVertex = vertexList[j];
                    // Integer division gives the character index; for example, with spacing 1, j =
                    // Start+13 gives 13/6 = 2, a shift of two units.
                    uiVertex.position += new Vector3((_textSpacing) * ((j - lines[i].StartVertexIndex) / 6), 0, 0);
                    vertexList[j] = uiVertex;

                    // The stream stores quads as 0,1,2,2,3,0, while the helper stores 4 vertices
                    // per quad, so stream slots 0–2 map directly and slot 4 maps to vertex 3.
                    if (j % 6 <= 2)
                    {
                        vh.SetUIVertex(uiVertex, j / 6 * 4 + j % 6);
                    }

                    if (j % 6 == 4)
                    {
                        vh.SetUIVertex(uiVertex, j / 6 * 4 + j % 6 - 1);
                    }
                }
            }
        }
    }
}
