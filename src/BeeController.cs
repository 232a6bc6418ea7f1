/*
 * Drives the player's flyer: Setup loads the model's parameters and view, GameStart copies the
 * speed and handling values and must follow Setup, and DoUpdate applies joystick input and changes
 * speed each frame. The static Break and Nitro flags choose deceleration or boost and are cleared
 * by GameStart. Bonuses picked up by the view are passed to the game controller, and OnFinishBonus
 * hides their visuals again.
 */
using UnityEngine;

internal class BeeController
{
	public static bool Break;

	public static bool Nitro;

	private BeeView _view;

	private FlyerModel _params;

	private float _velocity;

	private string _prefab;

	private float _startSpeed;

	private float _maxSpeed;

	private float _minSpeed;

	private float _acc;

	private float _break;

	private float _nitro;

	private float _turbulent;

	private float _rainHandling;

	private float _umbrellaHandlig;

	private float _handling;

	private bool _rain;

	public void Setup(string flyer)
	{
		_params = DataStorage.Bugs[flyer];
		// Parameters refresh on every call, but the view is loaded and its bonus event subscribed
		// only when the flyer changes.
		if (_prefab == flyer) return;
		_prefab = flyer;
		PlayerLoader.Loader.Load(_prefab);
		_view = PlayerLoader.Loader.View;
		_view.OnTakeBonus += OnTakeBonus;
	}

	public bool Visible
	{
		get => _view.Visible;
		set => _view.Visible = value;
	}

	public void ShowIDDQD(float add = 0f)
	{
		_view.SetGodMode(2.5f + add);
	}

	public void DoUpdate(float dt)
	{
		// When rain stops the umbrella is dropped; while rain falls, handling uses the umbrella or
		// rain value, and otherwise the normal one.
		if (!_rain && GameContext.Instance.RainFx.activeSelf) _rain = true;
		if (_rain && !GameContext.Instance.RainFx.activeSelf)
		{
			_rain = false;
			_view.UmbrellaVis = false;
		}

		float handling = _view.UmbrellaVis ? _umbrellaHandlig : _rainHandling;
		float curHandling = GameContext.Instance.RainFx.activeSelf ? handling : _handling;
		_view.SetHorForce(Joystick.AxeX * curHandling);
		_view.SetVertForce(Joystick.AxeY * curHandling);
		if (Break)
		{
			// Braking lowers speed, but the clamp keeps it at or above the minimum.
			_velocity -= _break * dt;
			_velocity = Mathf.Clamp(_velocity, _minSpeed, _maxSpeed);
		}
		else if (Nitro)
		{
			// Nitro adds speed without the clamp, so velocity can exceed the maximum and
			// CurVelNormalized can pass 1.
			_velocity += _nitro * dt;
		}
		else
		{
			_velocity += _acc * dt;
			_velocity = Mathf.Clamp(_velocity, _minSpeed, _maxSpeed);
		}

		// Achievement tracking gets the new speed every frame, plus the time spent braking or
		// boosting.
		GameContext.Controller.Achiev.SetVelocity(_velocity);
		_view.DoUpdate(dt, 0f);
		if (Break) GameContext.Controller.Achiev.DoBreak(dt);
		if (Nitro) GameContext.Controller.Achiev.UseNitro(dt);
	}

	public void GameOver()
	{
		_view.Die();
	}

	public void GameStart()
	{
		Break = false;
		Nitro = false;
		_startSpeed = _params.start_speed;
		_maxSpeed = _params.max_speed;
		_minSpeed = _params.min_speed;
		_acc = _params.acc;
		_break = _params.acc_break;
		_nitro = _params.nitro;
		_rainHandling = _params.rain_handling;
		_umbrellaHandlig = _params.umbrella_handling;
		_handling = _params.handling;
		_turbulent = _params.turbulent;
		_velocity = _startSpeed;
		_view.StartLive(_turbulent);
	}

	public float CurVel => _velocity;

	public PlayerSounds Sounds => _view.Sounds;

	public void SetStartSpeed()
	{
		_velocity = _startSpeed;
	}

	public float CurVelNormalized => _velocity / _maxSpeed;

	public float GetDodgeScore()
	{
		return _params.dodge_score;
	}

	public float Pos => _view.Pos;
	public Vector3 Position => _view.Position;

	private void OnTakeBonus(BonusType bonus)
	{
		switch (bonus)
		{
			case BonusType.Helmet:
				// Timed bonuses go to the bonus controller; helmet and umbrella also show a visual
				// that OnFinishBonus hides.
				GameContext.Controller.Bonuses.TakeBonus(bonus);
				_view.SetHelmetVisible(true);
				break;
			case BonusType.Umbrella:
				GameContext.Controller.Bonuses.TakeBonus(bonus);
				_view.UmbrellaVis = true;
				break;
			case BonusType.X2:
				GameContext.Controller.Bonuses.TakeBonus(bonus);
				break;
			case BonusType.Magnet:
				GameContext.Controller.Bonuses.TakeBonus(bonus);
				break;
			case BonusType.Coin:
				GameContext.Controller.TakeCoin();
				break;
			case BonusType.Star:
				GameContext.Controller.TakeStar();
				break;
			case BonusType.Nitro:
				GameContext.Controller.TakeNitro();
				break;
			case BonusType.Break:
				GameContext.Controller.TakeBreak();
				break;
		}
	}

	public void OnFinishBonus(BonusType bonus)
	{
		switch (bonus)
		{
			case BonusType.Helmet:
				_view.SetHelmetVisible(false);
				break;
			case BonusType.Umbrella:
				_view.UmbrellaVis = false;
				break;
		}
	}
}
