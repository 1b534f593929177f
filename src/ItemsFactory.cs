using UnityEngine;

public class ItemsFactory : MonoBehaviour
{
	// Set by PlayerController.Start from walkSpeed.
	public static float _tagDistance;
}
