/*
 * Plain data classes that LitJson fills from a ranking reply by matching property names to JSON
 * keys. RankingData holds the status and a Result, which carries the Ranking, the list of Order
 * entries and a separate SelfOrder entry.
 */
using System.Collections.Generic;

namespace MM
{
	public class RankingData
	{
		public string id { get; set; }
		/// <summary>
		/// RankingManager treats zero as success and any other value as failure.
		/// </summary>
		public int status_code { get; set; }
		public Result result { get; set; }
	}

	public class Ranking
	{
		public string name { get; set; }
		public string id { get; set; }
		public int join_count { get; set; }
		public string icon { get; set; }
	}

	public class Order
	{
		public int rank { get; set; }
		public string uid { get; set; }
		public long score { get; set; }
		public string icon { get; set; }
		public string name { get; set; }
		public string display_score { get; set; }
		/// <summary>
		/// RankingManager skips entries with this set when it picks a random user.
		/// </summary>
		public bool is_self { get; set; }
	}

	public class Result
	{
		public int cursor { get; set; }
		public Ranking ranking { get; set; }
		public int total_results { get; set; }
		public List<Order> orders { get; set; }
		public int limit { get; set; }
		public SelfOrder self_order { get; set; }
	}

	public class SelfOrder
	{
		public string display_score { get; set; }
		public string icon { get; set; }
		public bool is_self { get; set; }
		public string name { get; set; }
		public int rank { get; set; }
		public long score { get; set; }
		public string uid { get; set; }
	}
}
