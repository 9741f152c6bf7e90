/*
 * Holds one reward entry built from a reward or consume message.
 */
using UnityEngine;
public class GRewardItem
{
    public int itemId;
    public int count;
    public int typeId;
    public GRewardType type;
}
