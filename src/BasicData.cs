/*
 * Base record that reads the id, name and description keys from a master row; LoadFromDict is
 * virtual so subclasses can read extra keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class BasicData : ISData
{
	#region Properties

	public string Id{ get; protected set; }
	public string Name {get; protected set;}
	public string Description {get; protected set;}

	public virtual void LoadFromDict(Dictionary<string, object> dict)
	{
		Id = dict["id"].ToString();
		Name = dict["name"].ToString();
		Description = dict["description"].ToString();
	}



	#endregion
}
