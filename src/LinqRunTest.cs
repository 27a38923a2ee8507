/*
 * Draws a scrollable grid of buttons, each running one LINQ operator over one of four collections
 * and logging the result. Start must run before OnGUI, because it fills the int array, the SHoge
 * list, the CHoge list and the string-keyed dictionary that every button reads. Each row holds one
 * operator, and each column holds one collection in the same order. Only the class-list and
 * dictionary OrderBy buttons reassign a field, so later clicks see that reordered data.
 */
using UnityEngine;

using System;
using System.Linq;
using System.Collections.Generic;


public class LinqRunTest: MonoBehaviour
{
	int[] alist;
	List<CHoge> clist;
	List<SHoge> slist;

	Vector2 scrollPos;
	Dictionary<string,CHoge> cDict;

	void Start()
	{
		alist = new int[10];
		clist = new List<CHoge>();
		slist = new List<SHoge>();
		cDict = new Dictionary<string, CHoge>();

		// All four collections come from the same index 0..9, and the dictionary keys are
		// "0".."9". The CHoge list and the dictionary each draw their own random values in [0.3,
		// 0.7].
		for(var i=0;i<10;i++)
		{
			alist[i] = i;
			slist.Add(new SHoge(i));
			clist.Add(new CHoge(i, UnityEngine.Random.Range(0.3f,0.7f)));
			cDict.Add( i.ToString(), new CHoge(i, UnityEngine.Random.Range(0.3f,0.7f)) );
		}

		scrollPos = Vector2.zero;
	}
	void OnGUI()
	{
		var bx = 0;
		var by = 0;
		var w = 70;
		var h = 70;

		// The content height is h*20 = 1400 pixels. The ten rows of buttons, each 70 pixels tall,
		// fill only the top 700 of it.
		scrollPos = GUI.BeginScrollView(new Rect(0, 0, Screen.width, Screen.height), scrollPos, new Rect(0, 0, Screen.width, h*20));
		// Columns sit at x = w*0..w*3 (struct list, class list, array, dictionary), and by moves
		// down one row after each operator.
		if(GUI.Button(new Rect (bx+w*0, by, w, h), "Sum")) 
		{
			Debug.Log("s Sum : " + slist.Sum( v => v.i*2 ));
		}
		if(GUI.Button(new Rect (bx+w*1, by, w, h), "Sum")) 
		{
			Debug.Log("c Sum : " + clist.Sum( v => v.i*2 ));
		}
		if(GUI.Button(new Rect (bx+w*2, by, w, h), "Sum")) 
		{
			// For the array, 2*(0+1+...+9) = 90.
			Debug.Log("a Sum : " + alist.Sum( v => v*2 ));
		}
		if(GUI.Button(new Rect (bx+w*3, by, w, h), "Sum")) 
		{
			Debug.Log("d Sum : " + cDict.Sum( v => v.Value.i*2 ));
		}
		by += w;
		if(GUI.Button(new Rect (bx+w*0, by, w, h), "All")) 
		{
			Debug.Log("s All : " + slist.All( v => v.i > 0 ));
		}
		if(GUI.Button(new Rect (bx+w*1, by, w, h), "All")) 
		{
			Debug.Log("c All : " + clist.All( v => v.i > 0 ));
		}
		if(GUI.Button(new Rect (bx+w*2, by, w, h), "All")) 
		{
			// False for the array, because its first element is 0.
			Debug.Log("a All : " + alist.All( v => v > 0 ));
		}
		if(GUI.Button(new Rect (bx+w*3, by, w, h), "All")) 
		{
			Debug.Log("d All : " + cDict.All( v => v.Value.i > 0 ));
		}
		by += w;
		if(GUI.Button(new Rect (bx+w*0, by, w, h), "Any")) 
		{
			Debug.Log("s Any : " + slist.Any( v => v.i >= 8 ));
		}
		if(GUI.Button(new Rect (bx+w*1, by, w, h), "Any")) 
		{
			Debug.Log("c Any : " + clist.Any( v => v.i >= 8 ));
		}
		if(GUI.Button(new Rect (bx+w*2, by, w, h), "Any")) 
		{
			// True for the array, because 8 and 9 match.
			Debug.Log("a Any : " + alist.Any( v => v >= 8 ));
		}
		if(GUI.Button(new Rect (bx+w*3, by, w, h), "Any")) 
		{
			Debug.Log("d Any : " + cDict.Any( v => v.Value.i >= 8 ));
		}
		by += w;
		if(GUI.Button(new Rect (bx+w*0, by, w, h), "Average")) 
		{
			Debug.Log("s Average : " + slist.Average( v => v.i*2 ));
		}
		if(GUI.Button(new Rect (bx+w*1, by, w, h), "Average")) 
		{
			Debug.Log("c Average : " + clist.Average( v => v.i*2 ));
		}
		if(GUI.Button(new Rect (bx+w*2, by, w, h), "Average")) 
		{
			// The array gives 9: the doubled values 0..18 average to 9.
			Debug.Log("a Average : " + alist.Average( v => v*2 ));
		}
		if(GUI.Button(new Rect (bx+w*3, by, w, h), "Average")) 
		{
			Debug.Log("d Average : " + cDict.Average( v => v.Value.i*2 ));
		}
		by += w;
		if(GUI.Button(new Rect (bx+w*0, by, w, h), "Count")) 
		{
			Debug.Log("s Count : " + slist.Count( v => v.i % 2 == 0 ));
		}
		if(GUI.Button(new Rect (bx+w*1, by, w, h), "Count")) 
		{
			Debug.Log("c Count : " + clist.Count( v => v.i % 2 == 0 ));
		}
		if(GUI.Button(new Rect (bx+w*2, by, w, h), "Count")) 
		{
			// The array gives 5, for the elements 0, 2, 4, 6 and 8.
			Debug.Log("a Count : " + alist.Count( v => v % 2 == 0 ));
		}
		if(GUI.Button(new Rect (bx+w*3, by, w, h), "Count")) 
		{
			Debug.Log("d Count : " + cDict.Count( v => v.Value.i % 2 == 0 ));
		}
		by += w;
		if(GUI.Button(new Rect (bx+w*0, by, w, h), "First")) 
		{
			Debug.Log("s First : " + slist.First( v => v.i > 5 ));
		}
		if(GUI.Button(new Rect (bx+w*1, by, w, h), "First")) 
		{
			Debug.Log("c First : " + clist.First( v => v.i > 5 ));
		}
		if(GUI.Button(new Rect (bx+w*2, by, w, h), "First")) 
		{
			// Returns 6 for the array. First throws InvalidOperationException when no element
			// matches.
			Debug.Log("a First : " + alist.First( v => v > 5 ));
		}
		if(GUI.Button(new Rect (bx+w*3, by, w, h), "First")) 
		{
			// Logs a KeyValuePair, which prints as "[key, value]".
			Debug.Log("d First : " + cDict.First( v => v.Value.i > 5 ));
		}

		by += w;
		if(GUI.Button(new Rect (bx+w*0, by, w, h), "Last")) 
		{
			Debug.Log("s Last : " + slist.Last( v => v.i < 5 ));
		}
		if(GUI.Button(new Rect (bx+w*1, by, w, h), "Last")) 
		{
			Debug.Log("c Last : " + clist.Last( v => v.i < 5 ));
		}
		if(GUI.Button(new Rect (bx+w*2, by, w, h), "Last")) 
		{
			// Returns 4 for the array, the last element below 5.
			Debug.Log("a Last : " + alist.Last( v => v < 5 ));
		}
		if(GUI.Button(new Rect (bx+w*3, by, w, h), "Last")) 
		{
			Debug.Log("d Last : " + cDict.Last( v => v.Value.i < 5 ));
		}	

		by += w;
		if(GUI.Button(new Rect (bx+w*0, by, w, h), "Max")) 
		{
			Debug.Log("s Max : " + slist.Max( v => v.i*2 ));
		}
		if(GUI.Button(new Rect (bx+w*1, by, w, h), "Max")) 
		{
			Debug.Log("c Max : " + clist.Max( v => v.i*2 ));
		}
		if(GUI.Button(new Rect (bx+w*2, by, w, h), "Max")) 
		{
			// Returns 18 for the array.
			Debug.Log("a Max : " + alist.Max( v => v*2 ));
		}
		if(GUI.Button(new Rect (bx+w*3, by, w, h), "Max")) 
		{
			Debug.Log("d Max : " + cDict.Max( v => v.Value.i*2 ));
		}
		by += w;
		if(GUI.Button(new Rect (bx+w*0, by, w, h), "Min")) 
		{
			Debug.Log("s Min : " + slist.Min( v => v.i*2 ));
		}
		if(GUI.Button(new Rect (bx+w*1, by, w, h), "Min")) 
		{
			Debug.Log("c Min : " + clist.Min( v => v.i*2 ));
		}
		if(GUI.Button(new Rect (bx+w*2, by, w, h), "Min")) 
		{
			// Returns 0 for the array.
			Debug.Log("a Min : " + alist.Min( v => v*2 ));
		}
		if(GUI.Button(new Rect (bx+w*3, by, w, h), "Min")) 
		{
			Debug.Log("d Min : " + cDict.Min( v => v.Value.i*2 ));
		}


		by += w;
		if(GUI.Button(new Rect (bx+w*0, by, w, h), "OrderBy")) 
		{
			// Logs the query object itself rather than its elements, because OrderBy is deferred
			// and nothing here enumerates it.
			Debug.Log("s OrderBy : " + slist.OrderBy( v => -v.i ));
		}
		if(GUI.Button(new Rect (bx+w*1, by, w, h), "OrderBy")) 
		{
			// The negated key sorts by v in descending order. ToList stores the result back, so
			// clist stays reordered for later clicks.
			clist = clist.OrderBy( v => -v.v ).ToList();
			Debug.Log("success-------");
			foreach (var o in clist)
			{
				Debug.Log(o.i.ToString() + ":" + o.v);
			}
		}
		if(GUI.Button(new Rect (bx+w*2, by, w, h), "OrderBy")) 
		{
			Debug.Log("a OrderBy : " + alist.OrderBy( v => -v ));
		}
		if(GUI.Button(new Rect (bx+w*3, by, w, h), "OrderBy")) 
		{
			// Logs the entries before the rebuild, so the two listings can be compared.
			foreach (var o in cDict)
			{
				Debug.Log(o.Key.ToString() + ":" + o.Value.v);
			}

			// Fills a new dictionary from pairs taken in ascending v order and replaces cDict with
			// it. The keys stay the same.
			cDict = cDict.OrderBy( v => v.Value.v ).ToDictionary(pair => pair.Key, pair => pair.Value);
			Debug.Log("success-------");
			foreach (var o in cDict)
			{
				Debug.Log(o.Key.ToString() + ":" + o.Value.v);
			}
		}


		by += w;

		// Closes the scroll view opened above. BeginScrollView and EndScrollView must pair on
		// every OnGUI pass.
		GUI.EndScrollView();
	}
	

}
