// Stand-in for the Lobi SDK's sign-in and ranking service (namespace Kayac.Lobi.SDK): one player
// account and the rankings' scores kept in memory (other players may be added with
// LobiRankingAPIBridge.AddPlayer). Replies go back by name, like the SDK's messages:
// GameObject.Find(goName).SendMessage(callback, json), with the JSON that MM.RankingData reads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Kayac.Lobi.SDK
{
	public static class LobiCoreBridge
	{
		internal class Player
		{
			public string uid, name = string.Empty, icon = string.Empty;
			public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		}

		internal static readonly List<Player> players = new List<Player> { new Player { uid = "self" } };
		internal static Player Self { get { return players[0]; } }
		public static void SetAccountBaseName(string baseName)
		{
			if (string.IsNullOrEmpty(Self.name)) Self.name = baseName;
		}

		public static bool IsReady() { return true; }

		internal static void Reply(string goName, string callback, object result)
		{
			var go = GameObject.Find(goName);
			if (go == null) { Debug.LogWarning("Lobi: no object named " + goName + " for " + callback); return; }
			go.SendMessage(callback, JsonSerializer.Serialize(result));
		}
	}

	public static class LobiCoreAPIBridge
	{
		public static void SignupWithBaseName(string gameObjectName, string callbackMethodName, string baseName)
		{
			LobiCoreBridge.Self.name = baseName;
			LobiCoreBridge.Reply(gameObjectName, callbackMethodName, new { status_code = 0, result = new { uid = "self", name = LobiCoreBridge.Self.name } });
		}

		public static void UpdateUserName(string gameObjectName, string callbackMethodName, string userName)
		{
			LobiCoreBridge.Self.name = userName;
			LobiCoreBridge.Reply(gameObjectName, callbackMethodName, new { status_code = 0, result = new { name = userName } });
		}

		public static void UpdateUserIcon(string gameObjectName, string callbackMethodName, string filePath)
		{
			LobiCoreBridge.Self.icon = "file://" + filePath;
			LobiCoreBridge.Reply(gameObjectName, callbackMethodName, new { status_code = 0, result = new { icon = LobiCoreBridge.Self.icon } });
		}
	}

	public static class LobiRankingAPIBridge
	{
		public enum RankingRange { All }
		public enum RankingCursorOrigin { Top }

		public static void AddPlayer(string rankingId, string name, string icon, long score)
		{
			var player = new LobiCoreBridge.Player { uid = "user" + LobiCoreBridge.players.Count, name = name, icon = icon };
			player.scores[rankingId] = score;
			LobiCoreBridge.players.Add(player);
		}

		public static void SendRanking(string gameObjectName, string callbackMethodName, string rankingId, long score)
		{
			long best;
			var scores = LobiCoreBridge.Self.scores;
			scores[rankingId] = scores.TryGetValue(rankingId, out best) ? Math.Max(best, score) : score;
			LobiCoreBridge.Reply(gameObjectName, callbackMethodName, new { status_code = 0, result = new { score = scores[rankingId] } });
		}

		public static void GetRanking(string gameObjectName, string callbackMethodName, string rankingId, RankingRange range, RankingCursorOrigin origin, int cursor, int limit)
		{
			var ranked = LobiCoreBridge.players.Where(p => p.scores.ContainsKey(rankingId))
				.OrderByDescending(p => p.scores[rankingId])
				.Select((p, i) => new { rank = i + 1, uid = p.uid, score = p.scores[rankingId], icon = p.icon, name = p.name, display_score = p.scores[rankingId].ToString(), is_self = p == LobiCoreBridge.Self })
				.ToList();
			LobiCoreBridge.Reply(gameObjectName, callbackMethodName, new {
				id = rankingId,
				status_code = 0,
				result = new {
					cursor = cursor,
					ranking = new { name = rankingId, id = rankingId, join_count = ranked.Count, icon = string.Empty },
					total_results = ranked.Count,
					orders = ranked.Skip(Math.Max(0, cursor - 1)).Take(limit).ToList(),
					limit = limit,
					self_order = ranked.FirstOrDefault(o => o.is_self)
				}
			});
		}
	}

	public static class LobiRankingBridge
	{
		public static void PresentRanking()
		{
			foreach (var p in LobiCoreBridge.players.OrderByDescending(p => p.scores.Values.DefaultIfEmpty(0).Max()))
				Console.WriteLine("[Lobi ranking] " + p.name + ": " + string.Join(", ", p.scores.Select(s => s.Key + " " + s.Value)));
		}
	}
}
