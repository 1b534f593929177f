/*
 * Shows the day sprite sp[0] from 06:00 through 17:59 local time and the night sprite sp[1]
 * otherwise, chosen once at start.
 */
using UnityEngine;

public class BackGround : MonoBehaviour
{
	public Sprite[] sp;
	private SpriteRenderer spr;
	void Start ()
	{
		spr = GetComponent<SpriteRenderer>();
		if (spr != null)
		{
			int hour = System.DateTime.Now.Hour;
			if (hour >= 6 && hour <= 17)
			{
				spr.sprite = sp[0];

			}
			else
			{
				spr.sprite = sp[1];
			}
		}

	}
	void Update ()
	{

	}
}
