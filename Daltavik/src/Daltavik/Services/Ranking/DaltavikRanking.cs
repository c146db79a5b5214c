using Kayac.Lobi.SDK;
using System;
using UnityEngine;
using Daltavik.Data;

namespace Daltavik.Services.Ranking
{
    /// <summary>
    /// Sends the band total times to the ranking service and shows its list.
    /// </summary>
    public class DaltavikRanking : SingletonMonoBehavibour<DaltavikRanking>
    {
        static readonly string NORMAL_RANKING_ID = "normal_total_time";
        static readonly string HARD_RANKING_ID = "hard_total_time";
        static readonly string EX_RANKING_ID = "ex_total_time";

        /// <summary>
        /// The answer of SendRanking, read from its JSON message.
        /// </summary>
        [Serializable]
        public class Response
        {
            public int status_code;
        }

        /// False from a send until its answer has come.
        public bool IsDone { get; private set; }

        /// The last answer; null until one has come.
        public Response res;

        string sendingKey;
        float sendingTime;

        public bool IsInitialized()
        {
            return LobiCoreBridge.IsSignedIn();
        }

        public bool EnableSendNormalScore()
        {
            return EnableSend(StageQuestDataConstants.startNormalStageQuestData, StageQuestDataConstants.endNormalStageQuestData, NORMAL_RANKING_ID);
        }

        public bool EnableSendHardScore()
        {
            return EnableSend(StageQuestDataConstants.startHardStageQuestData, StageQuestDataConstants.endHardStageQuestData, HARD_RANKING_ID);
        }

        public bool EnableSendExStageScore()
        {
            return EnableSend(StageQuestDataConstants.startExStageQuestData, StageQuestDataConstants.endExStageQuestData, EX_RANKING_ID);
        }

        public void SendNormalScore(float time)
        {
            Send(NORMAL_RANKING_ID, time);
        }

        public void SendHardScore(float time)
        {
            Send(HARD_RANKING_ID, time);
        }

        public void SendExStageScore(float time)
        {
            Send(EX_RANKING_ID, time);
        }

        public void ShowRankingList()
        {
            LobiRankingBridge.PresentRanking();
        }

        /// <summary>
        /// True when the band's last quest is cleared and its total differs from the one last
        /// sent (kept in PlayerPrefs under RANKING_ and the ranking id).
        /// </summary>
        bool EnableSend(StageQuestData start, StageQuestData end, string rankingId)
        {
            if (!StageQuestDataModel.IsCleard(end.stageId, end.questId))
            {
                return false;
            }
            var time = StageQuestDataModel.GetTotalTime(start.stageId, end.stageId);
            return time != PlayerPrefs.GetFloat("RANKING_" + rankingId, -1f);
        }

        /// <summary>
        /// The score is the time in milliseconds; the answer comes to OnSendRanking.
        /// </summary>
        void Send(string rankingId, float time)
        {
            IsDone = false;
            res = null;
            sendingKey = rankingId;
            sendingTime = time;
            LobiRankingAPIBridge.SendRanking(gameObject.name, "OnSendRanking", rankingId, (long)Math.Round(time * 1000.0));
        }

        /// <summary>
        /// A total is remembered as sent only when the service took it (status_code 0).
        /// </summary>
        void OnSendRanking(string message)
        {
            res = JsonUtility.FromJson<Response>(message);
            if (res != null && res.status_code == 0)
            {
                PlayerPrefs.SetFloat("RANKING_" + sendingKey, sendingTime);
                PlayerPrefs.Save();
            }
            IsDone = true;
        }
    }
}
