/*
 * A UnityEvent with a single object argument, so listeners can receive any payload.
 */
using UnityEngine;
using UnityEngine.Events;

public class ParamEvent:UnityEvent<object>
{
}
