using UnityEngine;

namespace Daltavik.Story
{
	// 動作成分
	public enum ActionType:int
	{
		// なし
		None = 0,
		// 表示
		Show,
		// 消す
		Hide,
		// アクティベート
		Active,
		// デアクティベート
		Deactive,
	}
	// 動作の方向
	public enum MoveType:int
	{
		// バトルへ移行
		Battle = 0,
		// タイトルへ移行
		Title = 1,
	}

	// シナリオのインデックス
	public enum ScriptIndex:int
	{
		// 対象物
		Target = 0,
		// 画像
		Image = 2,
		// 動作
		ActionType = 3,

		// 時間
		Time = 5,
		// 値
		Value = 6,
		// 名前
		Name = 7,
		// 文字列
		Text = 8,

		// BGM
		BGM = 9,
	}

	// ターゲット物
	public enum Target:int
	{
		// 背景
		Background = 1,
		// 左距離
		Left = 2,
		// 右距離
		Right = 3,

		// テキスト自体
		TextImageBoth = 4,
		// テキスト更新
		UpdateText = 5,
		// 名前の画像
		TextNameImage = 6,
		// メッセージの画像
		TextMessageImage = 7,

		// sound
		BGM = 8,

		/// <summary>
		/// Sits far from targets 1 to 8; no member is 0, so default(Target) matches none.
		/// </summary>
		Finish = 9999,
	}
}
