using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A stretch of a level's road with its obstacles, pickups included (they start hidden until
/// RoadController shows some of them).
/// </summary>
class BlockView : ExtMonoBeh
{
    ObstacleView[] _obstacles;

    void Awake()
    {
        _obstacles = GetComponentsInChildren<ObstacleView>(true);
    }

    public void GetObstacles(CarType type, List<ObstacleView> list)
    {
        for (var i = 0; i < _obstacles.Length; i++)
        {
            if (_obstacles[i].CarType == type)
            {
                list.Add(_obstacles[i]);
            }
        }
    }

    /// <summary>
    /// Moves the block toward the flyer by vel * dt and lets its obstacles drive.
    /// </summary>
    public void DoUpdate(float dt, float vel)
    {
        transform.position -= Vector3.forward * (vel * dt);
        for (var i = 0; i < _obstacles.Length; i++)
        {
            _obstacles[i].DoUpdate(dt);
        }
    }

    public void CarsSoundPause(bool pause)
    {
        for (var i = 0; i < _obstacles.Length; i++)
        {
            _obstacles[i].CarsSoundPause(pause);
        }
    }
}
