/*
 * Caches total times for the normal, hard and ex stage ranges. Each total is computed by
 * StageQuestDataModel.GetTotalTime between the start and end stage ids of its range. Each cache
 * starts at -1, and its getter fills it on first read. UpdateTotalTime refreshes only the range
 * that contains a given stage. The component survives scene loads, so the cached totals carry
 * across scenes.
 */
using UnityEngine;
using Daltavik.Data;

/// <summary>
/// 累計タイムを保持するクラス
/// </summary>
public class TotalTimeStore : SingletonMonoBehavibour<TotalTimeStore>
{
    /// <summary>
    /// A value of -1 means not computed yet, so the matching getter calls its update method.
    /// </summary>
    float _normalTotalTime = -1;
    float _hardTotalTime = -1;
    float _exTotalTime = -1;

    /// 累計タイム
    public float normalTotalTime
    {
        get
        {
            if(_normalTotalTime == -1)
            {
                UpdateNormalTotalTime();
            }
            return _normalTotalTime;
        }
    }

    /// 累計タイム
    public float hardTotalTime
    {
        get
        {
            if (_hardTotalTime == -1)
            {
                UpdateHardTotalTime();
            }
            return _hardTotalTime;
        }
    }

    /// 累計タイム
    public float exTotalTime
    {
        get
        {
            if (_exTotalTime == -1)
            {
                UpdateExTotalTime();
            }
            return _exTotalTime;
        }
    }

    /// 累計タイム更新
    public void UpdateNormalTotalTime()
    {
        var start = StageQuestDataConstants.startNormalStageQuestData;
        var end = StageQuestDataConstants.endNormalStageQuestData;
        _normalTotalTime = StageQuestDataModel.GetTotalTime(start.stageId, end.stageId);
    }

    /// 累計タイム更新
    public void UpdateHardTotalTime()
    {
        var start = StageQuestDataConstants.startHardStageQuestData;
        var end = StageQuestDataConstants.endHardStageQuestData;
        _hardTotalTime = StageQuestDataModel.GetTotalTime(start.stageId, end.stageId);
    }

    /// 累計タイム更新
    public void UpdateExTotalTime()
    {
        var start = StageQuestDataConstants.startExStageQuestData;
        var end = StageQuestDataConstants.endExStageQuestData;
        _exTotalTime = StageQuestDataModel.GetTotalTime(start.stageId, end.stageId);
    }

    /// 累計タイム更新
    public void UpdateTotalTime(int stageId)
    {
        var normal = StageQuestDataConstants.endNormalStageQuestData;
        var hard = StageQuestDataConstants.endHardStageQuestData;
        // Checks the end stage ids in order. With normal ending at stage 10 and hard at 20, stage
        // 7 refreshes normal, stage 15 refreshes hard and stage 25 refreshes ex.
        if (normal.stageId >= stageId)
        {
            UpdateNormalTotalTime();
        }
        else if(hard.stageId >= stageId)
        {
            UpdateHardTotalTime();
        }
        else
        {
            UpdateExTotalTime();
        }
    }

    private void Awake()
    {
        // Keeps this object alive across scene loads, so the totals are not recomputed after each
        // load.
        DontDestroyOnLoad(this);
    }
}
