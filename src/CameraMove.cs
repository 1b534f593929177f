/*
 * Moves the camera along x after the target, easing toward a point 1.5 units ahead of it with
 * SmoothDamp, with y fixed at 1 and z at 0. Movement stops once PlayerController._isGameOver is
 * set.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {
    private Transform _thisTransform;
	public float smooth;
	public Transform target;
	public Vector2 velocity;
    private float _offsetX;

	void Start ()
	{
        _thisTransform = transform;
        _offsetX = _thisTransform.position.x - target.position.x;
	}

	void Update ()
    {
        if (!PlayerController._isGameOver)
        {
            _thisTransform.position = new Vector3(Mathf.SmoothDamp(_thisTransform.position.x, target.position.x + 1.5f, ref velocity.x, smooth), 1F, 0);
        }
    }
}
