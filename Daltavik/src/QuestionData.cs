/*
 * A lazily created single instance whose one query returns the quest ID where normal quests start,
 * taken from StageQuestDataConstants.
 */
using Daltavik.Data;

/// <summary>
/// 問題(クエスト)の情報
/// </summary>
public class QuestionData
{
	static QuestionData _instance;

	public static QuestionData GetInstance()
	{
		if (_instance == null)
		{
			_instance = new QuestionData();
		}
		return _instance;
	}

	/// <summary>
	/// 一般クエストの開始点のクエストID
	/// </summary>
	public int GetFirstQuestionID()
	{
		return StageQuestDataConstants.startNormalStageQuestData.questId;
	}
}
