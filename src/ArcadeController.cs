/*
 * In arcade mode, lays out a chain of blocks from ArcadeBlockStorage, scrolls them toward the
 * player each frame, scores each block as it passes zero and refills the chain ahead. Each batch
 * is three environment blocks and one scored block, with an occasional weighted bonus and coin
 * arcs. Bonuses and coins come from per-type pools of clones where hidden means free, so hiding
 * them in OnUpdateCurves and HideRoad returns them for reuse.
 */
using System;
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;
using VacuumShaders.CurvedWorld;

internal class ArcadeController : RunnerController
{
	private const int BlockDist = 20;

	private readonly List<ArcadeBlockView> _arcades = new List<ArcadeBlockView>();

	private int _counter;

	/// <summary>
	/// Indexed by BonusType value: one hidden template and one pool per type.
	/// </summary>
	private readonly CarView[] _bonusSamples = new CarView[9];

	private readonly List<CarView>[] _bonusPool = new List<CarView>[9];

	public ArcadeController(CurvedWorld_Controller curve) : base(curve)
	{
	}

	protected override void OnSetup()
	{
		base.OnSetup();
		if (!DataLoader.IsArcade) return;
		ArcadeBlockStorage.Reset();
		_counter = 0;
		ArcadeBlockView block = ArcadeBlockStorage.GetBlock();
		// The first block is placed 80 units ahead, then nine batches of up to four blocks follow
		// it.
		block.Pos = 80f;
		_arcades.Add(block);
		for (int i = 0; i < 9; i++) AddNewArcadeBlock();
	}

	private void AddNewArcadeBlock()
	{
		int circle = ArcadeBlockStorage.Circle;
		// The gap shrinks as Circle grows and is floored at 5: Circle 3 gives 17, which places the
		// batch at tail+17, +34, +51 and +68.
		int dist = BlockDist - circle;
		if (dist < 5) dist = 5;
		ArcadeBlockView tail = _arcades[_arcades.Count - 1];
		ArcadeBlockView firstEnv = ArcadeBlockStorage.GetRandomEnv();
		firstEnv.Pos = tail.Pos + dist;
		_arcades.Add(firstEnv);
		ArcadeBlockView middleEnv = ArcadeBlockStorage.GetRandomEnv();
		middleEnv.Pos = tail.Pos + dist * 2;
		_arcades.Add(middleEnv);
		// Half the time a bonus is picked by weight: weights 3 and 1 give rolls 0 to 3, where 0 to
		// 2 choose the first bonus and 3 the second.
		if (UnityEngine.Random.Range(0, 100) < 50)
		{
			int weightSum = 0;
			for (int i = 0; i < DataStorage.Params.Bonuses.Count; i++) weightSum += DataStorage.Params.Bonuses[i].Weight;
			int roll = UnityEngine.Random.Range(0, weightSum);
			weightSum = 0;
			for (int j = 0; j < DataStorage.Params.Bonuses.Count; j++)
			{
				weightSum += DataStorage.Params.Bonuses[j].Weight;
				if (weightSum > roll)
				{
					BonusType bonus = DataStorage.Params.Bonuses[j].Bonus;
					BonusPointView randomInPoint = middleEnv.GetRandomInPoint(bonus);
					if (randomInPoint != null)
					{
						CarView bonusView = GetBonus(bonus);
						bonusView.Setup(randomInPoint.transform.position);
					}

					break;
				}
			}
		}

		ArcadeBlockView lastEnv = ArcadeBlockStorage.GetRandomEnv();
		lastEnv.Pos = tail.Pos + dist * 3;
		_arcades.Add(lastEnv);
		ArcadeBlockView block = ArcadeBlockStorage.GetBlock();
		// With no block left, the environments stay but no scored block or coin arcs are added.
		if (block != null)
		{
			block.Visible = true;
			block.Pos = tail.Pos + dist * 4;
			_arcades.Add(block);
			SpawnRandomCoins(firstEnv, middleEnv);
			SpawnRandomCoins(middleEnv, lastEnv);
		}
	}

	private void SpawnRandomCoins(ArcadeBlockView env0, ArcadeBlockView env1)
	{
		// Int Range excludes its upper bound, so this gives zero or one arc.
		int arcs = UnityEngine.Random.Range(0, 2);
		BonusPointView[] usedPoints = new BonusPointView[arcs];
		for (int i = 0; i < arcs; i++)
		{
			BonusPointView randomOutPoint = env0.GetRandomOutPoint(BonusType.Coin);
			if (randomOutPoint != null && Array.IndexOf(usedPoints, randomOutPoint) == -1)
			{
				Vector3 position = randomOutPoint.transform.position;
				float gap = env1.Pos - env0.Pos;
				// The points run from 10 units before the spot to 10 units past the gap to the
				// next environment; five coins sit at t = 0.1, 0.26, 0.42, 0.58 and 0.74.
				Spline spline = new Spline();
				spline.SetPoint(0, position - Vector3.forward * 10f);
				spline.SetPoint(1, position);
				spline.SetPoint(2, position + Vector3.forward * gap);
				spline.SetPoint(3, position + Vector3.forward * (gap + 10f));
				for (int j = 0; j < 5; j++)
				{
					CarView bonus = GetBonus(BonusType.Coin);
					bonus.Setup(spline.GetHermite(0.1f + 0.16f * j));
				}
			}
		}
	}

	private CarView GetBonus(BonusType bonus)
	{
		int index = (int)bonus;
		if (_bonusPool[index] == null) _bonusPool[index] = new List<CarView>();
		List<CarView> pool = _bonusPool[index];
		for (int i = 0; i < pool.Count; i++)
		{
			if (!pool[i].Visible)
			{
				pool[i].Visible = true;
				return pool[i];
			}
		}

		// The template is made once and kept hidden; it is shown only while cloning so that the
		// copy starts visible.
		if (_bonusSamples[index] == null) _bonusSamples[index] = ResStorage.GetPrefab("arcade/" + bonus.ToString().ToLower()).Clone<CarView>();
		_bonusSamples[index].Visible = true;
		CarView result = _bonusSamples[index].Clone<CarView>();
		pool.Add(result);
		_bonusSamples[index].Visible = false;
		return result;
	}

	protected override void OnUpdateCurves(float dt, float vel)
	{
		float disp = dt * vel;
		if (DataLoader.IsArcade)
		{
			for (int i = 0; i < _arcades.Count; i++)
			{
				// A block scores once, on the frame it crosses from at or ahead of zero (0.001
				// tolerance) to behind, and the score is doubled under X2; every tenth passed
				// block is reported to GameAnalytics.
				bool wasAhead = _arcades[i].Pos > 0f || Helper.IsEqual(_arcades[i].Pos, 0f, 0.001f);
				_arcades[i].Pos -= disp;
				bool isAhead = _arcades[i].Pos > 0f || Helper.IsEqual(_arcades[i].Pos, 0f, 0.001f);
				if (wasAhead != isAhead) GameContext.Instance.CurScores += _arcades[i].Score * (Bonuses.IsActive(BonusType.X2) ? 2 : 1);
				if (isAhead) continue;
				_arcades[i].Visible = false;
				_counter++;
				if (_counter % 10 == 0) GameAnalytics.NewDesignEvent("arcade:block" + _counter, GameData.Scores);
			}

			_arcades.RemoveAll(x => !x.Visible);
			int appended = 0;
			// Refill while the furthest block is under 500 units ahead, with at most ten batches a
			// frame.
			while (_arcades.Count > 0 && _arcades[_arcades.Count - 1].Pos < 500f && appended < 10)
			{
				appended++;
				AddNewArcadeBlock();
			}

			for (int j = 0; j < _bonusPool.Length; j++)
			{
				List<CarView> pool = _bonusPool[j];
				if (pool == null) continue;
				for (int k = 0; k < pool.Count; k++)
				{
					CarView carView = pool[k];
					if (!carView.Visible) continue;
					carView.DoUpdate(dt, vel, 0f, 0f);
					// Under Magnet, coins within 5 units of the bee fly to the player; items past
					// zero are hidden, which frees them for GetBonus.
					if (Bonuses.IsActive(BonusType.Magnet) && carView.Type == CarType.Coin && !carView.IsFly && Mathf.Abs(carView.Pos - Bee.Pos) < 5f) carView.FlyToPlayer(PlayerLoader.Loader.View.transform);
					if (carView.Pos < 0f) carView.Visible = false;
				}
			}
		}
	}

	public override void CarsSoundPause(bool pause)
	{
		base.CarsSoundPause(pause);
	}

	protected override void HideRoad()
	{
		base.HideRoad();
		for (int i = 0; i < _arcades.Count; i++) _arcades[i].Visible = false;
		_arcades.Clear();
		for (int j = 0; j < _bonusPool.Length; j++)
		{
			List<CarView> pool = _bonusPool[j];
			if (pool == null) continue;
			for (int k = 0; k < pool.Count; k++) pool[k].Visible = false;
		}
	}

	public int Blocks => _counter;
}
