/*
 * Keeps one pooled item per bonus type, indexed by the BonusType value, where a visible item means
 * the bonus is active. Taking a bonus starts its configured duration, and DoUpdate hides the item
 * and raises OnFinishBonus when it reports expiry.
 */
using System.Collections.Generic;
using UnityEngine.Events;

internal class BonusController
{
	/// <summary>
	/// Starts as an empty delegate so raising it needs no null check.
	/// </summary>
	public UnityAction<BonusType> OnFinishBonus = delegate {};

	private readonly List<BonusItem> _pool = new List<BonusItem>();

	public void Setup(BonusItem sample)
	{
		Helper.ResizePool(_pool, sample, 9);
		for (int i = 0; i < _pool.Count; i++)
		{
			BonusType type = (BonusType)i;
			// Coin, None and Star get no Setup but are still hidden.
			if (type != BonusType.Coin && type != BonusType.None && type != BonusType.Star)
			{
				_pool[i].Setup(type);
			}

			_pool[i].Visible = false;
		}
	}

	public void TakeBonus(BonusType bonus)
	{
		if (bonus != BonusType.Coin && bonus != BonusType.None)
		{
			_pool[(int)bonus].Take(DataStorage.Params.GetBonus(bonus).Duration);
		}
	}

	public void DoUpdate(float dt)
	{
		for (int i = 0; i < _pool.Count; i++)
		{
			if (_pool[i].Visible)
			{
				bool expired = _pool[i].DoUpdate(dt);
				if (expired)
				{
					_pool[i].Visible = false;
					OnFinishBonus((BonusType)i);
				}
			}
		}
	}

	public void RemoveBonus(BonusType bonus)
	{
		if (_pool[(int)bonus].Visible)
		{
			_pool[(int)bonus].Visible = false;
			OnFinishBonus(bonus);
		}
	}

	public bool IsActive(BonusType bonus)
	{
		return _pool[(int)bonus].Visible;
	}

	public void Clear()
	{
		for (int i = 0; i < _pool.Count; i++) _pool[i].Visible = false;
	}
}
