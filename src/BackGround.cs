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
			// Hours 6 through 17 local time use the day sprite, the rest the night one; sp needs
			// at least two entries.
			int i = System.DateTime.Now.Hour;
			if (i >= 6 && i <= 17)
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
