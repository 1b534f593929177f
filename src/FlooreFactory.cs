using UnityEngine;

/// <summary>
/// Sits on each floor tile, whose children are its items and enemies. Destroyer sets hasChange
/// when one of them leaves the view; the taken items and hit enemies then come back.
/// </summary>
public class FlooreFactory : MonoBehaviour
{
	public bool hasChange;

	void Update ()
	{
		if (hasChange)
		{
			foreach (Transform t in transform)
				t.gameObject.SetActive (true);
			hasChange = false;
		}
	}
}
