/// <summary>
/// Every field is an array, so the level data is held column by column.
/// </summary>
[System.Serializable]
public class LevelJson
{
    public int[] id;                              // ID
    public int[] stage;                           // 第几关
    public string[] piece;                     // Piece 和Hole
    public int[] type;                         // Piece Type
    public string[] target;                    // target
    public string[] knife;                     // knife
    public string[] background;                // 背景    
}
