/*
 * A serializable pair of a description and an integer value.
 */
using UnityEngine;
[System.Serializable]
public class IntField 
{
    public string desc;
    public int value;
}
