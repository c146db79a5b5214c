// Stand-in for the ranking and sign-in service's bridges: signed in; scores kept in a local table, answered next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Kayac.Lobi.SDK
{
	public static class LobiCoreBridge
	{
		public static bool IsSignedIn()
		{
			return true;
		}
	}

	public static class LobiRankingAPIBridge
	{
		// The rankings the service knows (the game's band total times), lower is better.
		public static readonly string[] rankings = { "normal_total_time", "hard_total_time", "ex_total_time" };

		// Every score sent, per ranking id (tests read and clear it).
		public static readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

		// Answers {"status_code":N} through objectName's callbackMethod: 0, 404 for an unknown ranking, 400 for a negative score.
		public static void SendRanking(string objectName, string callbackMethod, string rankingId, long score)
		{
			int status = 0;
			if (Array.IndexOf(rankings, rankingId) < 0) {
				status = 404;
			} else if (score < 0) {
				status = 400;
			} else {
				if (!scores.ContainsKey(rankingId)) {
					scores[rankingId] = new List<long>();
				}
				scores[rankingId].Add(score);
			}
			LobiRec.Answer(objectName, callbackMethod, "{\"status_code\":" + status + "}");
		}
	}

	public static class LobiRankingBridge
	{
		public static void PresentRanking()
		{
			foreach (var id in LobiRankingAPIBridge.rankings) {
				List<long> list;
				if (!LobiRankingAPIBridge.scores.TryGetValue(id, out list) || list.Count == 0) {
					Engine.Print("[ranking] " + id + ": (none)");
					continue;
				}
				var sorted = new List<long>(list);
				sorted.Sort();
				for (int i = 0; i < sorted.Count; i++) {
					Engine.Print("[ranking] " + id + " " + (i + 1) + ". " + sorted[i]);
				}
			}
		}
	}
}
