/*
 * Handles the player's collisions during a run: pickups raise the score, and an enemy hit ends the
 * run. On death it plays effects, fades the background music, picks a medal, saves the best score
 * and shows the game-over panel. It also starts coroutines for an interstitial ad and for a replay
 * button. State is shared with other classes through the statics here (_score, isDead) and in
 * PlayerController (_isGameOver, isOffOn, adsCount).
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;

public class BodyPlayer : MonoBehaviour {

    /// <summary>
    /// Static, so other scripts can read it; Start resets it to 0 for each new run.
    /// </summary>
    public static float _score = 0;

	private Transform _thisTransform;
	public UILabel lblScore;
	public UILabel lblyourScore;
	public  SpringPanel spOver;
	public UILabel lblBest;

	public AudioClip[] adc;
	private AudioSource ads;

	public Transform Bomb;

	public Transform AdsBg;

	public UISprite spMedical;
	public UISprite spNew;
	public static bool isDead;

	public GameObject GameCenterObj;

	public UIToggle uiChBox;

	public UIToggle uichBox2;

	public GameObject uimVdo;

	public UISprite uiSprRepaly;

	void Start ()
	{
		_thisTransform = transform;
		_score = 0;
		ads = _thisTransform.gameObject.GetComponent<AudioSource>();
		setOffOn();
		uiSprRepaly.depth = 8;
		uimVdo.SetActive(false);
		uimVdo.transform.GetComponent<EventButton>().enabled = false;
		uimVdo.transform.gameObject.GetComponent<Collider>().enabled = false;

	}

	/// <summary>
	/// Picks the sprite from the highest threshold reached: 25 gives Silver and 55 or more gives
	/// Platinum. Below 10 the sprite is left unchanged.
	/// </summary>
	void setMedal(float n)
	{
		if (n >= 55)
		{

			spMedical.spriteName = "Medal_4Platinum";
		}
		else if (n >= 35)
		{

			spMedical.spriteName = "Medal_3Gold";
		}
		else if (n >= 20)
		{

			spMedical.spriteName = "Medal_2Silver";
		}
		else if (n >= 10)
		{

			spMedical.spriteName = "Medal_1Bronze";
		}

	}


	/// <summary>
	/// A missing "isOffOn" key reads as 0, so recording is off by default. Both toggles and
	/// PlayerController.isOffOn are set from the same stored value so they match.
	/// </summary>
	void setOffOn()
	{

		if (PlayerPrefs.GetInt("isOffOn") <= 0)
		{
			uiChBox.isChecked = false;
			uichBox2.isChecked = false;
			PlayerController.isOffOn = false;
			Everyplay.SetDisableSingleCoreDevices(true);
		}

		else
		{
			uiChBox.isChecked = true;
			uichBox2.isChecked = true;
			PlayerController.isOffOn = true;
			Everyplay.SetDisableSingleCoreDevices(false);
		}

	}

	void setScore()
	{
		if (_score < 10000)
		{
			float s = PlayerPrefs.GetFloat("score");
			// Compared against the stored best before it is overwritten below, so the "new" badge
			// is raised above the panel only for a real record.
			if (_score > s)
			{
				spNew.depth = 6;
			}

			else
			{
				spNew.depth = 5;
			}
			// The best score is saved and posted only when the label holds a number greater than
			// the stored best.
			if (lblyourScore.text != "" && s < float.Parse(lblyourScore.text))
			{
				PlayerPrefs.SetFloat("score", float.Parse(lblyourScore.text));
				FacebookFlippy.instance.PostScore(float.Parse(lblyourScore.text));

			}
			// Shows the best once it is saved, so a new record displays here.
			lblBest.text = "" + PlayerPrefs.GetFloat("score");
		}



	}
	IEnumerator closeSound(float time)
	{

		// The argument is replaced by the current volume, which then drops by deltaTime each frame
		// until it is 0.3 or less.
		time = AdsBg.GetComponent<AudioSource>().volume;
		while (time > 0.3f)
		{
			AdsBg.GetComponent<AudioSource>().volume -= Time.deltaTime;
			time = AdsBg.GetComponent<AudioSource>().volume;
			yield return null;
		}
	}
	void OnTriggerEnter(Collider col)
	{
		// isDead is set first so that any item touched afterwards no longer scores.
		if (col.gameObject.tag == "tagEnemy")
		{
			isDead = true;
			Transform bomb = Instantiate(Bomb, col.gameObject.transform.position, Quaternion.identity)as Transform;
			Destroy(bomb.gameObject, 0.2f);

			ads.clip = adc[0];
			ads.Play();

			StartCoroutine(closeSound(5));

		
			_thisTransform.parent.gameObject.GetComponent<Animator>().SetTrigger("trDie");

			// Medal and best score are worked out from _score before the game-over panel slides
			// into view.
			setMedal(_score);
			setScore();

			PlayerController._isGameOver = true;

			col.gameObject.SetActive(false);

			setOffOn();
			spOver.enabled = true;
            spOver.target = new Vector3(0, 0, -100);

			// Unless "Admob" holds exactly "Admob#", ads run through the counter in waitPlayhaven.
			if (PlayerPrefs.GetString("Admob") != "Admob#")
			{
				StartCoroutine("waitPlayhaven");
			}
			StartCoroutine("wait");
			
			if (PlayerController.isOffOn)
			{
				Everyplay.SetMetadata("score", _score);
				StartCoroutine("waitRecord");
			}
			
			PlayerPrefs.SetInt("dead", PlayerPrefs.GetInt("dead") + 1);



		}

		if (col.gameObject.tag == "tagItem" && !isDead)
		{
			ads.clip = adc[1];
			// Each pickup raises the music pitch by 0.005, so from a pitch of 1.0 it takes 100
			// pickups to reach the 1.5 cap.
			if (AdsBg.GetComponent<AudioSource>().pitch < 1.5f)
				AdsBg.GetComponent<AudioSource>().pitch += 0.005f;
			ads.Play();

			col.gameObject.SetActive(false);

			// The score stops at 10000, the same bound setScore checks.
			if (_score < 10000)
			{
				_score++;
			}


			lblScore.text = "" + _score;
			lblyourScore.text = "" + _score;
		}

	}

    IEnumerator wait()
    {
        yield return new WaitForSeconds(0.5f);
        _thisTransform.parent.transform.localScale = Vector3.zero;
    }

	IEnumerator waitPlayhaven()
	{
		Debug.Log("Count ads : " + PlayerController.adsCount);
		// When the counter has reached 6 it is reset and an ad shown; starting from 0, the seventh
		// death shows one.
		if (PlayerController.adsCount >= 6)
		{
			PlayerController.adsCount = 0;
			ShowAd();
		}
		else
			PlayerController.adsCount++;
		yield break;
	}
	/// <summary>
	/// After a two-second delay it stops any Everyplay recording and then enables and shows the
	/// replay button.
	/// </summary>
	IEnumerator waitRecord()
	{
		yield return new WaitForSeconds(2);

		if (Everyplay.IsRecording())
		{
			Everyplay.StopRecording();
		}
		uiSprRepaly.depth = 6;
		uimVdo.transform.GetComponent<EventButton>().enabled = true;
		uimVdo.transform.gameObject.GetComponent<Collider>().enabled = true;
		uimVdo.SetActive(true);
	}

	public void ShowAd()
	{
		if (Advertisement.IsReady())
		{
			Advertisement.Show();
		}

	}
}
