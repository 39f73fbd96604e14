/*
 * Declares OnEndCallback, a delegate type to which any parameterless method returning void can be
 * assigned.
 */
using UnityEngine;
using PathologicalGames;

public delegate void OnEndCallback();
