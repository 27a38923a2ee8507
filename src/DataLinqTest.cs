/*
 * Builds a three-entry dictionary of level/value records when the first button is clicked, then
 * logs each key with its val, sorted by val in ascending order.
 */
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

public class TestLinq : TestGUI
{
		protected override void OnButton1Click ()
		{
				var table = new Dictionary<string, DataLinqTest> ();
				table.Add ("1", new DataLinqTest (2, 0.5f));
				table.Add ("2", new DataLinqTest (3, 0.7f));
				table.Add ("3", new DataLinqTest (1, 0.2f));

				 // Sorts the key/value pairs by val, so the log reads 3:0.2, 1:0.5, 2:0.7.
				 var sorted = from x in table orderby x.Value.val ascending select x;

				foreach (var entry in sorted) {
						Debug.Log (entry.Key.ToString () + ":" + entry.Value.val);
			}

		}
}
