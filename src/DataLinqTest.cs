using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class DataLinqTest
{
		public int level;
		public float val;

		public DataLinqTest (int l, float v)
		{
				level = l;
				val = v;
		}
}

/// <summary>
/// Sorts a three-entry table by val and logs each entry.
/// </summary>
public class TestLinq : TestGUI
{
		protected override void OnButton1Click ()
		{
				var m = new Dictionary<string, DataLinqTest> ();
				m.Add ("1", new DataLinqTest (2, 0.5f));
				m.Add ("2", new DataLinqTest (3, 0.7f));
				m.Add ("3", new DataLinqTest (1, 0.2f));

				 // The query runs during the foreach, and the keys come out as 3, 1, 2 for vals
				 // 0.2, 0.5 and 0.7.
				 var n = from x in m orderby x.Value.val ascending select x;

				foreach (var o in n) {
						Debug.Log (o.Key.ToString () + ":" + o.Value.val);
			}

		}
}
