/*
 * Serializable pair holding a description and a string value.
 */
using UnityEngine;

[System.Serializable]
public class StringField
{
    public string desc;
    public string value;
}
