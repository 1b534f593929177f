/*
 * Starts the attached AudioSource on one background clip picked at random when the object starts.
 */
using UnityEngine;

public class BgSound : MonoBehaviour {
	private Transform _thisTransform;
	public AudioClip[] adc;
	private AudioSource ads;
	void Start () {

		_thisTransform = transform;
		ads = _thisTransform.gameObject.GetComponent<AudioSource>();
		// Integer Random.Range excludes its upper bound, so the index is 0, 1 or 2 and adc needs
		// at least three clips.
		ads.clip = adc[Random.Range(0, 3)];
		ads.Play();

	}
	void Update () {

	}
}
