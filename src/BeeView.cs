/*
 * Runs the player-controlled bee: it moves the bee under input force, steers the main camera after
 * it and handles everything the bee touches. Awake hides the gear and hooks the "dead_box" and
 * "max_box" child colliders to OnCollide and OnExit. StartLive must run before play, because it
 * resets motion and creates the effect and sound objects that the collision code uses. Outside
 * code then calls DoUpdate every frame. A hit on the dead box kills the bee, uses up a helmet or
 * collects a pickup. Entry into the max box scores a near miss. _collizions and _dodgesFx carry
 * overlap state between the enter and exit handlers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

class BeeView : ExtMonoBeh 
{
	[SerializeField]
	protected GameObject Helmet;
	[SerializeField]
	protected GameObject Umbrella;
	[SerializeField]
	protected GameObject Suit;	
	private Transform _self;	
	private Transform _bee;
	private PlayerFxes _fxes;
	private PlayerSounds _sounds;	
	private Vector3 _acc;
	private Vector3 _force;
	private Vector3 _velocity;
	private float _beeSize;
	private float _maxSize;
	private float _cameraY;
	private float _mass = 1;
	private MeshRenderer _shadow;
	private Image _whop;
	private float _turbulentParam;
	/// <summary>
	/// A value of -1 means no turbulence. DoUpdate treats anything above -0.5 as active.
	/// </summary>
	private float _turbulentTime = -1f;
	/// <summary>
	/// Holds the dodge effect shown for each car collider while it is inside the max box. OnExit
	/// hides the effect and drops the entry.
	/// </summary>
	private readonly Dictionary<Collider, GameObject> _dodgesFx = new Dictionary<Collider, GameObject>();
	
	/// <summary>
	/// Holds objects still overlapping the bee, so a max-box entry is scored only once until the
	/// object exits.
	/// </summary>
	private readonly List<GameObject> _collizions = new List<GameObject>();	
	public UnityAction<BonusType> OnTakeBonus;
	
	private Vector2 _roadHorLimit;
	private Vector2 _roadVertLimit;

	#region INIT
	
	public bool FollowCamera { get; set; }
	public float CameraElastic { get; set; }
	

	void Awake() 
	{
		_self = transform;
		_bee = GetChild<Animation>("bee").transform;
		Helmet.SetActive(false);
		Umbrella.SetActive(false);
		Suit.SetActive(false);
		
		// The dead box's half-width is the bee size, which is the zero-gap point of the near-miss
		// ratio.
		BeeCollider col = GetChild<BeeCollider>("dead_box");
		if(col!=null) {
			_beeSize = col.GetComponent<Collider>().bounds.extents.x;		
			col.OnCollide += OnCollide;
		}
		col = GetChild<BeeCollider>("max_box");
		if(col!=null) {			
			_maxSize = col.GetComponent<Collider>().bounds.extents.x;
			col.OnCollide += OnCollide;
			col.OnExit += OnExit;
		}
		
		// The flash image starts fully transparent and disabled. A helmet hit fades it in and out
		// again.
		var dlg = Helper.GetRootGameObject("Over");
		if(dlg!=null) {
			_whop = Helper.GetChild<Image>(dlg, "whop");
			_whop.CrossFadeAlpha(0, 0, false);
			_whop.enabled = false;
		}
		
		_shadow = this.GetChild<MeshRenderer>("Quad");
		if(_shadow!=null)
			_shadow.gameObject.SetActive(false);
	}

	void Start() 
	{
		// Stores the camera's height above the bee once. DoUpdate keeps the camera at this offset.
		_cameraY = Camera.main.transform.position.y - _self.position.y;
	}	
	
	public void StartLive(float turbulent) 
	{
		Visible = true;
		
		_velocity = Vector2.zero;
		_force = Vector2.zero;
		_acc = Vector2.zero;
		
		Vector3 localP = _self.localPosition;
		localP.x = 0;
		_self.localPosition = localP;
		
		Helmet.SetActive(false);
		if(_shadow!=null)
			_shadow.gameObject.SetActive(true);
		_turbulentParam = turbulent;
		
		// Effects and sounds are cloned on the first run and reused on every later StartLive.
		if(_fxes == null)
			_fxes = Helper.Clone<PlayerFxes>(ResStorage.GetPrefab("player_fx"), _self);
		_fxes.HideAll();
		
		if(_sounds == null)
			_sounds = Helper.Clone<PlayerSounds>(ResStorage.GetPrefab("player_sounds"), _self);
		_sounds.Setup();
	}
	
	public void Die() 
	{
		Visible = false;
	}
	
	#endregion
	
	#region FORCE
	
	public void SetHorForce(float val) 
	{
		// With _mass at 1, an input of 1 gives an acceleration of 9.
		_force.x = val * 9;
	}
	
	public void SetVertForce(float val) 
	{
		_force.y = val * 9;
	}
	
	public void SetRoadLimit(Vector2 hor, Vector2 vert) 
	{
		_roadHorLimit = hor;
		_roadVertLimit = vert;
	}

	public void DoUpdate(float dt, float addY)
	{
		// While turbulence lasts, input force is ignored and the timer counts down. Once it drops
		// below zero it snaps to -1 and the check fails.
		if(_turbulentTime>-0.5f) 
		{
			_force = Vector2.zero;
			_turbulentTime-=dt;
			if(_turbulentTime<0)
				_turbulentTime = -1f;
		}		
		_acc =  _force / _mass;
		
		// The step is doubled when acceleration opposes the velocity, or when either is zero,
		// because Math.Sign(0) is 0. Example with dt 0.1: velocity 3 and acceleration -9 give 1.2,
		// not 2.1.
		if(Math.Sign(_velocity.x)!=Math.Sign(_acc.x))
			_velocity.x += 2f * _acc.x * dt;
		else
			_velocity.x += _acc.x * dt;
		
		if(Math.Sign(_velocity.y)!=Math.Sign(_acc.y))
			_velocity.y += 2f * _acc.y * dt;
		else
			 _velocity.y += _acc.y * dt;
		
		_velocity.x = Mathf.Clamp(_velocity.x, -10f, 10f);
		_velocity.y = Mathf.Clamp(_velocity.y, -10f, 10f);
		
		Vector3 pos = _self.localPosition;
		pos += _velocity * dt;
		
		// Caps the length of the whole local position vector, all three axes together, at the
		// upper horizontal limit.
		if(pos.magnitude > _roadHorLimit.y)
		{
			pos = pos.normalized * _roadHorLimit.y;
		}
		
		// Out-of-range axes are eased back rather than clamped, with a factor of |v·dt|. At v=10
		// and dt=0.02 the bee moves 20% of the way back each frame.
		if(pos.x < _roadHorLimit.x)
		{
			pos.x = Mathf.Lerp(pos.x, _roadHorLimit.x, Mathf.Abs(_velocity.x * dt));						
		}
		
		if(pos.x > _roadHorLimit.y)
		{
			pos.x = Mathf.Lerp(pos.x, _roadHorLimit.y, Mathf.Abs(_velocity.x * dt));						
		}
		
		if(pos.y < _roadVertLimit.x)
		{
			pos.y = Mathf.Lerp(pos.y, _roadVertLimit.x, Mathf.Abs(_velocity.y * dt));						
		}
		
		if(pos.y > _roadVertLimit.y)
		{
			pos.y = Mathf.Lerp(pos.y, _roadVertLimit.y, Mathf.Abs(_velocity.y * dt));						
		}
		
		_self.localPosition = pos;
		
		
		//Set camera to bee
		pos = _self.position;
		Transform camera = Camera.main.transform;
		Vector3 camPos = camera.position;
		// CameraElastic·dt is the catch-up fraction. Without follow, the camera drifts back to x=0
		// at the stored height.
		if(FollowCamera)
		{		
			camPos.x = Mathf.Lerp(camPos.x, pos.x, CameraElastic * dt);
			camPos.y = Mathf.Lerp(camPos.y, pos.y + _cameraY, CameraElastic * dt);
		}
		else
		{
			camPos.x = Mathf.Lerp(camPos.x, 0, CameraElastic * dt);
			camPos.y = Mathf.Lerp(camPos.y, _cameraY, CameraElastic * dt);
		}
		camera.position = camPos;
		
		//Set friction
		if(Helper.IsEqual(_force.sqrMagnitude, 0, 0.001f))
			_velocity -= 2f * _mass * _velocity * dt;
		
		Quaternion rot = _bee.localRotation;
		if(_turbulentTime < 0) 
		{
			// Roll is set straight from horizontal speed, so a full speed of 10 gives the largest
			// tilt. Turbulence skips this so that the spin tween can drive the rotation.
			rot.z = -0.034906585f * _velocity.x;
		}
		// While BeeController.Break is set, the pitch eases toward a fixed lean. Otherwise it
		// eases back to zero.
		rot.x = BeeController.Break ? Mathf.Lerp(rot.x, -0.43633232f, 2f * dt) : 
			Mathf.Lerp(rot.x, 0, 2f * dt);
		_bee.localRotation = rot;
		
		// The camera rolls by half the bee's roll, and only outside turbulence, so a spin never
		// rolls the camera.
		if(_turbulentTime < 0) 
		{
			Quaternion cr = Camera.main.transform.rotation;
			if(FollowCamera) 
			{
				cr.z = Mathf.Lerp(cr.z, 0.5f * rot.z, 5f * dt);
			}
			else
			{
				cr.z = Mathf.Lerp(cr.z, 0, 5f * dt);
			}
			Camera.main.transform.rotation = cr;
		}			
	}
	
	#endregion
	
	#region COLLIDERS
	
	private CarView GetCar(Collider col) 
	{
		return col.GetComponentInParent<CarView>();
	}

	private void OnCollide(BeeColliderType fromType, Collider col) 
	{
		// Contacts between the bee's own two boxes are ignored.
		if(col.gameObject.name == "max_box" || col.gameObject.name == "dead_box")
			return;		
		
		bool skipped = _collizions.Contains(col.gameObject);
		if(!skipped) 
			_collizions.Add(col.gameObject);
		// Any name not in this pickup list counts as an obstacle.
		bool heavy = col.name != "coin" && col.name != "finish" && col.name != "helmet"
			&& col.name != "umbrella" && col.name != "honey" && col.name != "muha"
				&& col.name != "magnite" && col.name != "x2" && col.name != "nitro"
			&& col.name != "break" && col.name != "star";
		
		if(fromType == BeeColliderType.Dead) 
		{
			if(heavy) 
			{
				// While god mode is on, obstacle hits are ignored.
				if(_fxes.Iddqd.activeSelf) 
					return;
			
				if(Helmet.activeSelf) 
				{				
					CarView car = GetCar(col);
					if(car != null)
					{
						GameContext.Controller.Achiev.UseHelmet(GetCar(col).CarType);
					}
					GameContext.Controller.Bonuses.RemoveBonus(BonusType.Helmet);					
					// The hit uses up an equipped helmet, which goes on; with none left the helmet comes off.
					SetHelmetVisible(GameData.Use(Equip.Helmet));
					_whop.enabled = true;
					TimersManager.Add(new TweenSequence()
		    			.Add(new TweenFade(0.1f, _whop, 1f))
			    		.Add(new TweenWait(0.2f, null, null))
				    	.Add(new TweenFade(0.1f, _whop, 0f))
						.Add(new TweenWait(0, x => _whop.enabled = false, null)));
					SetGodMode(0.5f);
				}
				else 
				{
					Visible = false;
					GameContext.Instance.LoseGame();	
				}
			}
			else
			{
				Helper.Log(fromType + ":" + col.gameObject.name);
				_fxes.Play(col.name);
				_sounds.Play(col.name);
				
				// OnTakeBonus is invoked directly, so it needs a subscriber before the first
				// pickup.
				if(col.name == "coin") 
				{
					OnTakeBonus(BonusType.Coin);
					HideColliderView(col);
				}
				else if(col.name == "finish") 
				{
					GameContext.Instance.GameFinish();
				}
				else if(col.name == "helmet") 
				{
					OnTakeBonus(BonusType.Helmet);
					HideColliderView(col);
				}
				else if(col.name == "nitro") 
				{
					OnTakeBonus(BonusType.Nitro);
					HideColliderView(col);
				}
				else if(col.name == "break") 
				{
					OnTakeBonus(BonusType.Break);
					HideColliderView(col);
				}
				else if(col.name == "umbrella") 
				{
					OnTakeBonus(BonusType.Umbrella);					
					HideColliderView(col);
				}
				else if(col.name == "x2") 
				{
					OnTakeBonus(BonusType.X2);
					HideColliderView(col);
				}
				else if(col.name == "magnite") 
				{
					OnTakeBonus(BonusType.Magnet);
					HideColliderView(col);
				}				
				else if(col.name == "muha") 
				{											
					GameContext.Controller.Achiev.Turbulent();					
					// The turbulence length comes from StartLive's value. DoUpdate ignores input
					// until it runs out.
					_turbulentTime = _turbulentParam;
					new TweenRotate(_turbulentTime, _bee, 1440.0f).DoAlive();					
				}
				else if(col.name == "star") 
				{					
					OnTakeBonus(BonusType.Star);
					HideColliderView(col);
				}				
			}
		}
		else if(fromType == BeeColliderType.Max && !skipped ) 
		{
			// range is the gap from the car's edge to the bee's centre. mp is 1 when the gap
			// equals _beeSize and 0 at _maxSize. Example: sizes 0.5 and 2 with a gap of 0.8 give
			// mp 0.8, which is a normal dodge.
			float range = Mathf.Abs(col.bounds.center.x - _self.position.x) - col.bounds.extents.x;
			float mp = 1.0f - (range - _beeSize) / (_maxSize - _beeSize);
			if(heavy)
			{
				CarView car = GetCar(col);
				if(car != null) 
				{
					GameContext.Controller.Achiev.DodgeCar(car.CarType, 
						Mathf.RoundToInt(GameContext.Controller.TakeDodge(mp, car.CarType)));
					
					// Above 0.85 counts as a hard dodge, above 0.4 as normal, and anything else as
					// easy.
					if(mp > 0.85) 
					{
						_dodgesFx[col] = _fxes.DodgeHard;
					}
					else if(mp > 0.4) 
					{
						_dodgesFx[col] = _fxes.DodgeNormal;
					}
					else 
					{					
						_dodgesFx[col] = _fxes.DodgeEasy;					
					}
					if(_dodgesFx[col] != null)
						_dodgesFx[col].SetActive(true);
					
					if(car.IsLectricity())
						GameContext.Controller.Achiev.Electricity(mp);
				}
			}
			else
			{
				if(col.name == "muha") 
				{				
					// A close pass by "muha" causes turbulence lasting mp seconds. The spin adds
					// round(mp·3) extra turns, so mp 0.8 gives 1080 degrees.
					if(mp > 0.2f) 
					{
						GameContext.Controller.Achiev.Turbulent();
						_turbulentTime = mp;						
						new TweenRotate(_turbulentTime, _bee, 360 + Mathf.RoundToInt(mp * 3 ) * 360).DoAlive();
					}
				}
			}			
		}
	}
	
	/// <summary>
	/// The object is hidden only if it has a parent CarView. Only then is it dropped from the
	/// overlap list.
	/// </summary>
	private void HideColliderView(Collider col) 
	{
		CarView car = col.GetComponentInParent<CarView>();
		if(car != null)
		{			
			car.Visible = false;
			_collizions.Remove(col.gameObject);
		}
	}
	
	/// <summary>
	/// Clears the overlap entry and switches off that collider's dodge effect.
	/// </summary>
	private void OnExit(BeeColliderType fromType, Collider col) 
	{	
		if(_collizions.Contains(col.gameObject))	
			_collizions.Remove(col.gameObject);

		if(_dodgesFx.ContainsKey(col))
		{	
			if(_dodgesFx[col] != null)
				_dodgesFx[col].SetActive(false);
			_dodgesFx.Remove(col);
		}
	}
	#endregion
	
	#region HELMET
	
	public void SetHelmetVisible(bool val) 
	{
		Helmet.SetActive(val);
	}
	
	/// <summary>
	/// Each time true is set, one umbrella use is reported, even if the umbrella is already shown.
	/// </summary>
	public bool UmbrellaVis
	{
		get { return Umbrella.activeSelf; }
		set 
		{ 
			if(value)
				GameContext.Controller.Achiev.UseUmbrella();
			Umbrella.SetActive(value); 
		}
	}
	
	/// <summary>
	/// OnCollide checks the Iddqd effect to skip obstacle hits. A wait tween turns it off after tm
	/// seconds.
	/// </summary>
	public void SetGodMode(float tm) 
	{
		_fxes.Iddqd.SetActive(true);
		new TweenWait(tm, x => _fxes.Iddqd.SetActive(false), null).DoAlive();
	}
	
	#endregion

	/// <summary>
	/// Returns the bee's world z position.
	/// </summary>
	public float Pos 
	{
		get
		{
			return _self.position.z;
		}
	}
	
	public Vector3 Position 
	{
		get
		{
			return _self.position;
		}
	}
	
	public PlayerSounds Sounds 
	{
		get
		{
			return _sounds;
		}
	}
}
