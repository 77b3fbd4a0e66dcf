/*
 * Serializable data holder for a highscore and a maximum combo level.
 */
using System;

[Serializable]
public class SaveFile
{
    public int Highscore;
    public int MaxComboLevel;
}
