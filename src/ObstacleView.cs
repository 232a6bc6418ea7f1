/*
 * Controls one obstacle car: Awake spawns a random model of the set car type, or uses an existing
 * child CarView, then updates and sound pauses are passed to it.
 */
using UnityEngine;

class ObstacleView : ExtMonoBeh
{
	[SerializeField] CarType _carType;
	[Space(5)]
	[SerializeField] float _accDist;
	[SerializeField] float _acc;
	[Space(5)]
	[SerializeField] float _sideDist;
	[SerializeField] float _sideVel;
	[SerializeField] float _sidePos;

	CarView _car;

	void Awake()
	{
		if (_carType != CarType.None)
		{
			var cube0 = GetChild<Renderer>("Cube");
			if (cube0 != null) DestroyImmediate(cube0.gameObject);

			var model = CarStorage.GetRandom(_carType);
			var prefab = ResStorage.GetPrefab("cars/" + model.Prefab);
			// Keeps drawing random models of this type until one's prefab loads.
			while (prefab == null)
			{
				model = CarStorage.GetRandom(_carType);
				prefab = ResStorage.GetPrefab("cars/" + model.Prefab);
			}
			
			_car = Helper.Clone<CarView>(prefab, transform);
			_car.Visible = true;
			_car.Setup(model);
		}
		else
		{
			_car = GetComponentInChildren<CarView>();
		}
	}

	public void DoUpdate(float dt)
	{
		if (_car != null)
            _car.DoUpdate(dt, _car.Pos < _accDist ? _acc : 0f, _car.Pos < _sideDist ? _sideVel : 0f, _sidePos);
	}

	public CarType CarType => _carType;

	public void CarsSoundPause(bool pause)
	{
		if (_car != null)
		{
			_car.SetSoundPause(pause);
		}
	}
}
