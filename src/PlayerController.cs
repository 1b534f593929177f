/*
 * Runs a side-scrolling player: while the static game-over flag is clear, each Update moves the
 * CharacterController right at walkSpeed and applies gravity. A finger-down either starts play
 * from the menu, sliding its SpringPanels away and optionally starting an Everyplay recording, or,
 * once playing, chains up to three jumps. Finger-up ends the held second jump and restores
 * gravity. Static flags such as _isStartPlay, isBuy and _isGameOver carry menu and game state that
 * other code may share. PickObject raycasts through _camera to find what a tap hit.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour
{
	
	public static bool _isStartPlay = false;
	private CharacterController _myCharacter;
	
	private Transform _thisTransform;
	
	private float _jumSp;
	
	public float walkSpeed;
	
	private Animator _ani;
	private bool _isJum2;
	private bool _isJum3;
	private bool _isOneJum;
	public float jum2Speed;
	public float incressSpeed;


	public static bool _isGameOver;
	public SpringPanel spMenu;

	public Transform _camera;

	public AudioClip[] adc;
	private AudioSource ads;
	public SpringPanel spScoreStar;
	public SpringPanel spGredit;
	public SpringPanel spHelp;
	public SpringPanel spInApp;

	public static bool _isCurentFaceBook;
	public GameObject btBuy;
	public GameObject btBuyGameOver;

	public static bool isCredited;
	public static bool isHelp;
	public static bool isBuy;
	public static bool isOffOn;
	public static int adsCount;

	void Start ()
	{
		_isCurentFaceBook = false;
		_isOneJum = true;
	    isCredited=false;
		isHelp=false;
		isBuy = false;

		_isGameOver = false;
		_thisTransform = transform;
		// Gives ItemsFactory walkSpeed plus one; a walkSpeed of 10 stores 11.
		ItemsFactory._tagDistance = walkSpeed + 1;
		_ani = _thisTransform.GetComponent<Animator> ();
		_myCharacter = _thisTransform.GetComponent<CharacterController> ();

		ads = _thisTransform.gameObject.GetComponent<AudioSource> ();
		// _isStartPlay is static, so it keeps its value when the scene reloads: the first run
		// shows the menu, and later runs show the score panel instead.
		if(!_isStartPlay)
		{
		spMenu.enabled=true;
		spMenu.target=new Vector3(0,0,-100);
		}
		else
		{
		spScoreStar.enabled=true;
		spScoreStar.target=new Vector3(183,0,0);
		}

		// When the stored "Admob" preference equals that marker string, both buy buttons stay
		// hidden.
		if(PlayerPrefs.GetString("Admob") == "Admob#")
				{
					btBuy.SetActive(false);
					btBuyGameOver.SetActive(false);
				}
		
	}
	
	Vector3 _velocity = Vector3.zero;
	public float _gravity = 20;
	public float _jumpSpeed = 8;

	void Update ()
	{
		if(!_isGameOver)
		{
		_velocity.x = walkSpeed;

		// Landing clears every jump flag, so the full air-jump chain is available again.
		if(_myCharacter.isGrounded)
		{
			_isJum2 = false;
			_isJum3 = false;
			_isOneJum=false;
		}
		
		// On a ceiling hit, upward speed is replaced by a small downward push, and any held jump
		// is cancelled with normal gravity restored.
		if((_myCharacter.collisionFlags & CollisionFlags.Above) != 0)
		{
			_velocity.y=0;
			_velocity.y -=2.5f;
			_gravity=20;
			_isJum2=false;

		}

		_ani.SetFloat ("speed", _velocity.y);
		// With gravity 20 and a 0.02 s frame, vertical speed drops by 0.4 each frame.
		_velocity.y -= _gravity * Time.deltaTime;
		_myCharacter.Move(_velocity * Time.deltaTime);
		}
		
	}

	
	/// <summary>
	/// Adds jum2Speed per second while gravity is zero, until OnFingerUp or a ceiling hit clears
	/// _isJum2 or the time runs out; a time of 2 caps the lift at about two seconds.
	/// </summary>
	IEnumerator jum2(float time)
	{
		
		while (_isJum2 && time > 0) {
			time -= Time.deltaTime;
			_velocity.y += jum2Speed * Time.deltaTime;
			_ani.SetFloat ("speed", _velocity.y);
			yield return null;
		}
		_gravity = 20;
		_isJum2 = false;
	}
	
	void OnFingerDown(FingerDownEvent fin)
		{
		if(!_isGameOver)
		{
			if(!_isStartPlay)
			{
				if(PickObject(fin.Position)!=null)
				{
					// A tap on one of these named menu buttons, or while _isCurentFaceBook is set,
					// does not start play; any other collider does.
					if((PickObject(fin.Position)).name !="spInApp"&&(PickObject(fin.Position)).name !="btLanguage"&&(PickObject(fin.Position)).name !="btRestore"&&(PickObject(fin.Position)).name !="btPurchase"&&(PickObject(fin.Position)).name !="btBuy"&&(PickObject(fin.Position)).name !="btOffOn"&&(PickObject(fin.Position)).name !="btEveryPlay"&&(PickObject(fin.Position)).name !="btHelp"&&(PickObject(fin.Position)).name !="btI"&&(PickObject(fin.Position)).name !="btRate"&&(PickObject(fin.Position)).name !="btF"	&&(PickObject(fin.Position)).name !="btFaceBook"&&!_isCurentFaceBook)
					{
			      // Restarts the recording so each run gets a fresh clip of up to one minute.
			      if(isOffOn)
					{
					Everyplay.SetDisableSingleCoreDevices(false);
			                if (Everyplay.IsRecording())
							{
			                    Everyplay.StopRecording();
			                }
			                Everyplay.SetMaxRecordingMinutesLength(1);
			                Everyplay.StartRecording();
					}	

			_isStartPlay = true;
			spMenu.enabled=true;
			spScoreStar.enabled=true;
			spScoreStar.target=new Vector3(183,0,0);
			// Targets y 1500 to slide the menu out of view; any open credits, help or in-app panel
			// is moved the same way and its flag cleared.
			spMenu.target=new Vector3(0,1500f,0);
			if(isCredited)
			  {
			spGredit.enabled=true;
			spGredit.target=new Vector3(0,1500,-101);
			isCredited=false;
			   }
			
			if(isHelp)
			  {
			spHelp.enabled=true;
			spHelp.target=new Vector3(0,1500,-101);
			isHelp=false;
			  } 
			if(isBuy)
			   {
			spInApp.enabled=true;
			spInApp.target=new Vector3(0,1500,-101);
			isBuy=false;
			   }
					}	
					
				}
				else
				{

					// A tap that hits no collider also starts play.
					if(!_isCurentFaceBook)
					{
				_isStartPlay = true;
					if(isOffOn)
						{
					Everyplay.SetDisableSingleCoreDevices(false);
			                if (Everyplay.IsRecording())
							{
			                    Everyplay.StopRecording();
			                }
			                Everyplay.SetMaxRecordingMinutesLength(1);
			                Everyplay.StartRecording();
						}
				spMenu.enabled=true;
				spScoreStar.enabled=true;
				spScoreStar.target=new Vector3(183,0,0);
				spMenu.target=new Vector3(0,1500f,0);
				if(isCredited)
				   {
				spGredit.enabled=true;
				spGredit.target=new Vector3(0,1500,-101);
				isCredited=false;
				   }
				if(isHelp)
				   {
				spHelp.enabled=true;
				spHelp.target=new Vector3(0,1500,-101);
				isHelp=false;
				   }
				if(isBuy)
				   {
				spInApp.enabled=true;
				spInApp.target=new Vector3(0,1500,-101);
				isBuy=false;
				   }
						}
				}		
			}
			else
			{
			// Jump chain: a ground jump at _jumpSpeed, then one held jump with gravity and speed
			// zeroed, then one more full jump. Clearing _isJum2 in the third jump also ends a
			// running jum2 loop.
			if(_myCharacter.isGrounded)
			{
				_ani.SetTrigger ("trJum1");
				ads.clip = adc [0];
				ads.Play ();
				_jumSp = _jumpSpeed;
				_velocity.y = _jumSp;
			}	else if(!_isJum2 && !_isOneJum) {
				_ani.SetTrigger ("trJum2");
				_isOneJum=true;
				_gravity = 0;
				_velocity.y = 0;
				_isJum2 = true;
				StartCoroutine (jum2 (2));
			} else if(!_isJum3) {
				_ani.SetTrigger ("trJum3");
				_jumSp = _jumpSpeed;
				_velocity.y = _jumSp;
				_isJum3 = true;
				_isJum2 = false;
			}  

			}
		
		}
		else
		{
		// After game over, a tap outside the open in-app panel and its buttons closes it by moving
		// it to y 2500.
		if(PickObject(fin.Position)!=null&&PickObject(fin.Position).name !="btRestore"&&PickObject(fin.Position).name !="btPurchase"&&PickObject(fin.Position).name !="spInApp"&& isBuy&&!_isCurentFaceBook)
		{
		spInApp.enabled=true;
		spInApp.target=new Vector3(0,2500f,-101);
		isBuy=false;
		}
		}
		}

	void OnFingerUp(FingerUpEvent fin)
		{
				_isJum2=false;
				_gravity = 20;
				
		}
	
	/// <summary>
	/// Returns where the tap ray meets the z = 0 plane: an origin z of -10 with a direction z of 1
	/// gives a distance of 10. This assumes the ray is not parallel to that plane.
	/// </summary>
	public Vector3 GetWorldPos(Vector2 screenPos)
		{
				Ray ray=_camera.GetComponent<Camera>().ScreenPointToRay(screenPos);
				float distance = -ray.origin.z / ray.direction.z;
				return ray.GetPoint(distance);
		}
	
	/// <summary>
	/// Returns the GameObject of the collider the ray hits, or null if it hits none.
	/// </summary>
	public GameObject PickObject(Vector2 screenPos)
		{
				Ray ray=_camera.GetComponent<Camera>().ScreenPointToRay(screenPos);
				RaycastHit hit;
				if(Physics.Raycast(ray,out hit))
				   {
					return hit.collider.gameObject;	
				   }
				return null;
		}
		
}
