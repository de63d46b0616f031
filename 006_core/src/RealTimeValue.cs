/*
 * Global store of named tunable values, created on first access as an object kept across scene
 * loads. Setup loads rows of name, value and type-name text and parses only float, bool, int and
 * string; rows that fail to parse are logged and skipped. V reads a value cast to the caller's
 * type and stores the default for missing names. Add seeds a new name with its type's zero value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RealTimeValue : MonoBehaviour
{
	private const int KEY = 0;
	private const int VALUE = 1;
	private const int TYPE = 2;

	private readonly Dictionary<string, object> realtimeValue = new Dictionary<string, object>();
	
	static RealTimeValue _inst = null;
	public static  RealTimeValue inst
	{
		get
		{
			if (_inst == null)
			{
				var temp = new GameObject();
				DontDestroyOnLoad(temp);
				temp.name = " RealTimeValue ";
				_inst = temp.AddComponent<RealTimeValue>();
			}
			return RealTimeValue._inst;
		}
	}
	
	public Dictionary<string, object> Data
	{
		get
		{
			return realtimeValue;
		}
	}
	
	public void Setup(List<string[]> templates)
	{
		foreach(string[] item in templates)
		{
			// Rows with fewer than three fields are skipped without logging; any fields past the
			// third are ignored.
			if (item.Length < 3){
				continue;
			}
			string vName = item[KEY];
			string type = item[TYPE];
			switch( type )
			{
				case "System.Single":
					float tempFloat;
					if (float.TryParse(item[VALUE], out tempFloat))
					{
						// Assigning through the indexer means a repeated name keeps the last value
						// parsed.
						realtimeValue[vName] = tempFloat;
					}
					else
					{
						Debug.LogError("[RealTime err parse]  " + item[VALUE]);
					}
					break;
				case "System.Boolean":
					bool tempBool;
					if (bool.TryParse(item[VALUE], out tempBool))
					{
						realtimeValue[vName] = tempBool;
					}
					else
					{
						Debug.LogError("[RealTime err parse]  " + item[VALUE]);
					}
					break;
				case "System.Int32":
					int tempInt;
					if (int.TryParse(item[VALUE], out tempInt))
					{
						realtimeValue[vName] = tempInt;
					}
					else
					{
						Debug.LogError("[RealTime err parse]  " + item[VALUE]);
					}
					break;
				case "System.String":
					realtimeValue[vName] = item[VALUE];
					break;
				default:
					Debug.LogError("[RealTime err parse]  err type: " + item[TYPE]);
					break;
			}
		}
	}
	
	public T V<T>(string vName, T defaultValue = default) {
		if (realtimeValue.TryGetValue(vName, out object value)) {
			// The cast unboxes, so the stored type must match T exactly; an int stored under a
			// name and read as float throws InvalidCastException.
			return (T)value;
		}
		// A missing name is stored with this default, so later reads return it even when a
		// different default is passed.
		realtimeValue[vName] = defaultValue;
		return defaultValue;
	}
	
	public void Add(string newKey, string typeString){
		// An existing key is left unchanged, whereas Setup overwrites.
		if (realtimeValue.ContainsKey(newKey))
		{
			Debug.LogError("已经有了Key："+newKey);
			return;
		}
		switch( typeString )
		{
			case "System.Single":
				realtimeValue[newKey] = 0f;
				break;
			case "System.Boolean":
				realtimeValue[newKey] = false;
				break;
			case "System.Int32":
				realtimeValue[newKey] = 0;
				break;
			case "System.String":
				realtimeValue[newKey] = "";
				break;
			default:
				Debug.LogError("[RealTime err parse]  err type: " + typeString);
				break;
		}
	}

}
