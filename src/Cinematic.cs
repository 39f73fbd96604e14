/*
 * Two cinematic kinds, Crash and Launch; the default value is Crash.
 */
using UnityEngine;

public enum Cinematic { Crash, Launch }
