/*
 * Two-state level lock; a default-initialised value is eLocked, the zero member.
 */
using UnityEngine;

public enum LevelLockStatus
{ 
	eLocked,
	eUnlocked,
}
