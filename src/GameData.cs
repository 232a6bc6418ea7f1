/// <summary>
/// Static state for the current run and loadout: a negative Set means arcade, where LevelData
/// returns ArcadeTask and SetData is null. Reset clears the run counters and re-allows an ad
/// continue. Use removes the first slot holding the gear, swaps the emptied slot along to the end
/// so that later items shift left, and reports whether the gear was found.
/// </summary>
internal static class GameData
{
	public static int Level;

	public static bool IsSurvive;

	public static int Scores;

	public static int TakedCoins;

	public static int TakedStars;

	public static int ContinueCounter;

	public static bool HaveAdvContinue;

	public static int Set = -1;

	public static Equip[] Equips = new Equip[5];

	/// <summary>
	/// Gear bought and not yet put into a slot, a count for each Equip.
	/// </summary>
	public static int[] Bought = new int[4];

	public static LevelModel ArcadeTask;

	public static ALevelModel ArcadeMission;

	public static UserArcadeTask UserArcadeTask;

	public static LevelModel LevelData => Set < 0 ? ArcadeTask : SetData.Levels[Level];

	public static SetModel SetData => Set < 0 ? null : LevelStorage.Sets[Set];

	public static void Reset()
	{
		Scores = 0;
		TakedCoins = 0;
		TakedStars = 0;
		ContinueCounter = 0;
		HaveAdvContinue = true;
	}

	public static bool Use(Equip eq)
	{
		int removedIndex = -1;
		for (int i = 0; i < Equips.Length; i++)
		{
			if (removedIndex != -1 || Equips[i] != eq) continue;
			Equips[i] = Equip.None;
			removedIndex = i;
			for (int j = i + 1; j < Equips.Length; j++)
			{
				Equip equip = Equips[j];
				Equips[j] = Equips[j - 1];
				Equips[j - 1] = equip;
			}

			break;
		}

		return removedIndex >= 0;
	}

	public static bool Equiped(Equip eq)
	{
		for (int i = 0; i < Equips.Length; i++)
		{
			if (Equips[i] == eq) return true;
		}

		return false;
	}
}
