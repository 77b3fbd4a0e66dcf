/*
 * Serializable data holder for a score, a combo level and two record flags.
 */
using System;

[Serializable]
public class PlayerStats
{
	public int Score;
	public int ComboLevel;

	public bool NewHighscoreAchieved;
	public bool NewComboLevelAchieved;
}
