/*
 * Internal interface exposing a read-only flag for whether the object is a singleton.
 */
using UnityEngine;

internal interface ISingletonMonoBehaviour
{
    bool isSingletonObject { get; }
}
