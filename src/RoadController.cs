/*
 * Road-based runner that spawns the level's block prefabs along Z on setup, reveals a random
 * subset of coin, helmet and umbrella obstacles, and forwards per-frame updates and sound pausing
 * to every block. Dodges reported through TakeDodge refill nitro and are queued so GetDodge can
 * hand them out later in arrival order.
 */
using System.Collections.Generic;
using UnityEngine;
using VacuumShaders.CurvedWorld;

internal class RoadController : RunnerController
{
    private readonly List<BlockView> _blocks = new List<BlockView>();
    private int _wave;
    /// <summary>
    /// Pairs of dodge value and car type, filled by TakeDodge and drained one per GetDodge call.
    /// </summary>
    private readonly Queue<KeyValuePair<float, CarType>> _dodges = new Queue<KeyValuePair<float, CarType>>();

    public RoadController(CurvedWorld_Controller curve)
        : base(curve)
    {
        // Added to bee velocity when the base class accumulates distance, so the level ends sooner
        // than by bee speed alone.
        EnvSpeed = 6f;
    }

    protected override void OnSetup()
    {
        base.OnSetup();
        // Starts at -1 so the first increment in GenerateNextWave selects wave 0.
        _wave = -1;
        _dodges.Clear();
        for (var i = 0; i < _blocks.Count; i++)
        {
            // DestroyImmediate removes old blocks before the new ones are spawned in the same
            // call.
            Object.DestroyImmediate(_blocks[i].gameObject);
        }
        _blocks.Clear();

        for (var i = 0; i < Level.Blocks.Count; i++)
        {
            var prefab = ResStorage.GetPrefab("blocks/" + Level.Blocks[i].prefab);
            var blockView = Helper.Clone<BlockView>(prefab, null);
            blockView.Visible = true;
            // Each block sits at the Z distance given by its level entry.
            blockView.transform.position = new Vector3(0, 0, Level.Blocks[i].dist);
            _blocks.Add(blockView);
        }
        RandomizeBonus(CarType.Coin, Level.CoinsCount);
        RandomizeBonus(CarType.Helmet, Level.HelmetCount);
        RandomizeBonus(CarType.Umbrella, Level.UmbrellaCount);
    }

    /// <summary>
    /// Gathers every obstacle of the given type from all blocks, caps the count at the number
    /// found, then reveals that many. Each pick starts at a random index and walks forward,
    /// wrapping at the end, to the next hidden one. Example: 5 coins found and count 7 gives 5
    /// revealed.
    /// </summary>
    public void RandomizeBonus(CarType bonus, int count)
    {
        var list = new List<ObstacleView>();
        for (var i = 0; i < _blocks.Count; i++)
        {
            _blocks[i].GetObstacles(bonus, list);
        }
        count = System.Math.Min(count, list.Count);
        for (; count > 0; count--)
        {
            var i = Random.Range(0, list.Count);
            while (list[i].Visible)
            {
                i = (i + 1) % list.Count;
            }
            list[i].Visible = true;
        }
    }

    protected override void OnUpdateCurves(float dt, float vel)
    {
        base.OnUpdateCurves(dt, vel);

        for (var i = 0; i < _blocks.Count; i++)
        {
            _blocks[i].DoUpdate(dt, vel);
        }
    }

    public override float TakeDodge(float val, CarType car)
    {
        // Each dodge adds 15% of its value to the nitro meter, which the base class clamps to 0..1
        // on the next update.
        CurNitro += 0.15f * val;
        _dodges.Enqueue(new KeyValuePair<float, CarType>(val, car));
        return GetDodgeScores() * val;
    }

    public override KeyValuePair<float, CarType> GetDodge()
    {
        // With an empty queue the base sentinel of value -1 and the default car type is returned.
        return _dodges.Count > 0 ? _dodges.Dequeue() : base.GetDodge();
    }

    private void GenerateNextWave()
    {
        _wave++;
        // Past the last wave the index stays on the last entry, so the final wave repeats.
        if (_wave >= DataStorage.Params.Waves.Count)
        {
            _wave = DataStorage.Params.Waves.Count - 1;
        }
        var wave = DataStorage.Params.Waves[_wave];
    }

    public override void CarsSoundPause(bool pause)
    {
        base.CarsSoundPause(pause);

        for (var i = 0; i < _blocks.Count; i++)
        {
            _blocks[i].CarsSoundPause(pause);
        }
    }
}
