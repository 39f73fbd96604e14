/*
 * Declares three mode enums: wrap once or loop, orient by node or tangent, and automatic,
 * auto-closed or explicit endpoints.
 */
using UnityEngine;

public enum eWrapMode
{
	ONCE,
	LOOP
}

public enum eOrientationMode
{
	NODE,
	TANGENT
}

public enum eEndPointsMode
{
	AUTO,
	AUTOCLOSED,
	EXPLICIT
}
