/// <summary>
/// Describes a run of vertices, six per unit of length. For example, Line(10, 2) starts at 10,
/// spans 12 vertices and ends at index 21.
/// </summary>
public class Line
{
    private int _startVertexIndex;
    private int _endVertexIndex;
    private int _vertexCount;

    public Line(int startVertexIndex, int length)
    {
        _startVertexIndex = startVertexIndex;
        _endVertexIndex = length * 6 - 1 + startVertexIndex;
        _vertexCount = length * 6;
    }

    public int StartVertexIndex { get { return _startVertexIndex; } }
    public int EndVertexIndex { get { return _endVertexIndex; } }
    public int VertexCount { get { return _vertexCount; } }
}
