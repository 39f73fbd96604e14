/*
 * Declares an empty MonoBehaviour component; attaching it adds no behaviour of its own.
 */
using UnityEngine;

public class iPadRotationFixer : MonoBehaviour 
{
}
