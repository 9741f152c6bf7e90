/*
 * Serializable stage record holding a stage number and lists of piece ids, piece names, piece
 * types, and target, knife and background names.
 */
using System.Collections.Generic;


[System.Serializable]
public class LevelConfig
{
   public int stage;                    // 第几关
   public List<int> pieceid = new List<int>();                 // Piece ID
   public List<string> pieces = new List<string>();            // Piece
   public List<int> type = new List<int>();                    // Piece Type
   public List<string> targets = new List<string>();           // target
   public List<string> knifes = new List<string>();            // knife
   public List<string> backgrounds = new List<string>();             // background
}
