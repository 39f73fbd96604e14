using UnityEngine;

/// <summary>
/// On a cinematic: its clips' animation events reach the script that plays the cinematic, on its parent
/// </summary>
public class AnimationConnector : MonoBehaviour
{
	private void CallMenu()
	{
		transform.parent.SendMessage("CallMenu");
	}
}
