/// <summary>
/// Declares two enums, TUTORIAL and TUTORIAL_TYPE, each implicitly numbered from zero.
/// </summary>
public enum TUTORIAL
{
	BATTLE_START,
	END
}
public enum TUTORIAL_TYPE
{
	FIRST_IN,
	CONVERSATION_SCENE,
	GAME_PLAY
}
