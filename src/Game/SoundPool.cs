/*
 * Declares OnEvent in namespace Game, a void callback taking one Event argument.
 */
using UnityEngine;

namespace Game
{
    public delegate void OnEvent(Event @event);
}
