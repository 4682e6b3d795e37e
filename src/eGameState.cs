using UnityEngine;

/// <summary>
/// _READYBATTLE is 0, so a default eGameState reads as battle preparation, not _INIT.
/// </summary>
public enum eGameState
{
	_READYBATTLE,	//バトルの始め(バトル準備中)

	_INIT,			//初期化

	_SETBATTLE,		//ユニットやカードや魔法陣の初期化

	_BATTLE,		//ゲーム本編

	_ENDBATTLE,		//バトル終了

	_RESULT,		//リザルト
	/// <summary>
	/// The last state, value 6.
	/// </summary>
	_WAITINGEND ,	//リプレイの待ち合わせで使う
}
