/// <summary>
/// Enums for a unit's team kind and three difficulty levels.
/// </summary>
public enum eTeamType
{
	Character,
	Monster,
	Food,
}

public enum eDifficulty
{
	Easy,
	Normal,
	Hard,
}
