// Stand-in for the Lobi SDK's sign-in and ranking service (namespace Kayac.Lobi.SDK): the game's Lobi
// app, with the player's account (signed up with a base name, its user name and icon kept), a few
// other members, and each member's highest score in the game's ranking, kept in the save folder (as
// the service keeps them between launches). Replies go back by name on a later frame, like the SDK's
// messages: GameObject.Find(goName).SendMessage(callback, json), with the JSON that MM.RankingData
// reads. PresentRanking prints the ranking.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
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
			public long? score;
		}

		static string SavedFile => Path.Combine(Application.persistentDataPath, "Lobi.json");
		static readonly JsonSerializerOptions s_Fields = new JsonSerializerOptions { IncludeFields = true };
		static List<Player> s_Players;

		// The player's account is the first; the other members have played already.
		internal static List<Player> players => s_Players ??= File.Exists(SavedFile)
			? JsonSerializer.Deserialize<List<Player>>(File.ReadAllText(SavedFile), s_Fields)
			: new List<Player>
			{
				new Player { uid = "self" },
				new Player { uid = "user1", name = "Hana", score = 1200 },
				new Player { uid = "user2", name = "Sora", score = 450 },
				new Player { uid = "user3", name = "Ren", score = 80 },
			};
		internal static Player Self { get { return players[0]; } }

		internal static void Keep() { File.WriteAllText(SavedFile, JsonSerializer.Serialize(players, s_Fields)); }
		static string s_BaseName;

		public static void SetAccountBaseName(string baseName) { s_BaseName = baseName; }

		public static bool IsReady() { return true; }

		internal static void Signup(string baseName)
		{
			if (string.IsNullOrEmpty(Self.name)) Self.name = baseName ?? s_BaseName ?? string.Empty;
			Keep();
		}

		internal static void Reply(string goName, string callback, object result)
		{
			var go = GameObject.Find(goName);
			if (go == null) { Debug.LogWarning("Lobi: no object named " + goName + " for " + callback); return; }
			go.GetComponent<MonoBehaviour>().StartCoroutine(Deliver(go, callback, JsonSerializer.Serialize(result)));
		}

		static IEnumerator Deliver(GameObject go, string callback, string json)
		{
			yield return null;
			go.SendMessage(callback, json);
		}
	}

	public static class LobiCoreAPIBridge
	{
		public static void SignupWithBaseName(string gameObjectName, string callbackMethodName, string baseName)
		{
			LobiCoreBridge.Signup(baseName);
			LobiCoreBridge.Reply(gameObjectName, callbackMethodName, new { status_code = 0, result = new { uid = LobiCoreBridge.Self.uid, name = LobiCoreBridge.Self.name } });
		}

		public static void UpdateUserName(string gameObjectName, string callbackMethodName, string userName)
		{
			LobiCoreBridge.Self.name = userName;
			LobiCoreBridge.Keep();
			LobiCoreBridge.Reply(gameObjectName, callbackMethodName, new { status_code = 0, result = new { name = userName } });
		}

		// The icon is kept as the file URL of the picture the player chose.
		public static void UpdateUserIcon(string gameObjectName, string callbackMethodName, string filePath)
		{
			LobiCoreBridge.Self.icon = new Uri(System.IO.Path.GetFullPath(filePath)).AbsoluteUri;
			LobiCoreBridge.Keep();
			LobiCoreBridge.Reply(gameObjectName, callbackMethodName, new { status_code = 0, result = new { icon = LobiCoreBridge.Self.icon } });
		}
	}

	public static class LobiRankingAPIBridge
	{
		public enum RankingRange { All }
		public enum RankingCursorOrigin { Top }

		internal static IEnumerable<LobiCoreBridge.Player> Ranked()
		{
			return LobiCoreBridge.players.Where(p => p.score.HasValue).OrderByDescending(p => p.score.Value);
		}

		public static void SendRanking(string gameObjectName, string callbackMethodName, string rankingId, long score)
		{
			var self = LobiCoreBridge.Self;
			self.score = Math.Max(self.score ?? score, score);
			LobiCoreBridge.Keep();
			LobiCoreBridge.Reply(gameObjectName, callbackMethodName, new { status_code = 0, result = new { score = self.score.Value } });
		}

		public static void GetRanking(string gameObjectName, string callbackMethodName, string rankingId, RankingRange range, RankingCursorOrigin origin, int cursor, int limit)
		{
			var ranked = Ranked().Select((p, i) => new { rank = i + 1, uid = p.uid, score = p.score.Value, icon = p.icon, name = p.name, display_score = p.score.Value.ToString(), is_self = p == LobiCoreBridge.Self }).ToList();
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
			int rank = 0;
			foreach (var p in LobiRankingAPIBridge.Ranked())
				Console.WriteLine("[Lobi ranking] " + (++rank) + ". " + p.name + ": " + p.score + (p == LobiCoreBridge.Self ? " (you)" : ""));
		}
	}
}
