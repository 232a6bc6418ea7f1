using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An arcade track block: its score when it passes the flyer and the points where bonuses (in)
/// and coin arcs (out) may be placed.
/// </summary>
class ArcadeBlockView : ExtMonoBeh
{
    [SerializeField] int _score;

    BonusPointView[] _points;

    void Awake()
    {
        _points = GetComponentsInChildren<BonusPointView>();
    }

    public float Pos
    {
        get { return transform.position.z; }
        set
        {
            var p = transform.position;
            p.z = value;
            transform.position = p;
        }
    }

    public int Score
    {
        get { return _score; }
    }

    public BonusPointView GetRandomInPoint(BonusType bonus)
    {
        return GetRandomPoint(bonus, false);
    }

    public BonusPointView GetRandomOutPoint(BonusType bonus)
    {
        return GetRandomPoint(bonus, true);
    }

    /// <summary>
    /// A random point of that kind which takes this bonus (a point for None takes any); null if
    /// there is none.
    /// </summary>
    BonusPointView GetRandomPoint(BonusType bonus, bool isOut)
    {
        var list = new List<BonusPointView>();
        for (var i = 0; i < _points.Length; i++)
        {
            if (_points[i].Out == isOut && (_points[i].Bonus == bonus || _points[i].Bonus == BonusType.None))
            {
                list.Add(_points[i]);
            }
        }
        return list.Count == 0 ? null : list[Random.Range(0, list.Count)];
    }
}
