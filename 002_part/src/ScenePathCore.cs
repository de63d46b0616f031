	/*
	 * Stores point paths between pairs of integer ids in a Unity asset, with events placed along
	 * each path's length; lookups lazily index keys to paths and accept either id order.
	 */
	using UnityEngine;
	using System.Collections.Generic;

//场景寻路数据文件
		[System.Serializable]
		public class ScenePathData{
			//点集合
			public List<Vector2> points = new List<Vector2>();
			//事件集合
			public List<PathEvent> events = new List<PathEvent>();
			//寻路长度
			public float length =0f;
		}
	
	//寻路事件
		[System.Serializable]
		public class PathEvent
		{
			//触发距离
			public float eventLength=0f;
			//事件类型
			public int eventType=0;
			//事件目标id，传送门使用
			public int targetID=0;
		}
	
		[System.Serializable]
		public class ScenePaths : ScriptableObject
		{
			public List<string> key=new List<string>();
			public List<ScenePathData> paths=new List<ScenePathData>();	
			private void initMap()
			{
				// Built only while pathMap is null, so later edits to key or paths go unseen.
				if(pathMap==null)
				{
					pathMap=new Dictionary<string, ScenePathData>();
					// Pairs stop at the shorter list; a repeated key makes Add throw.
					for(int i=0;i<key.Count&&i<paths.Count;i++)
					{
						pathMap.Add(key[i],paths[i]);
					}
				}
			}
			public  List<Vector2>  GetPath(int id1,int id2)
			{
				initMap();
				// For ids 3 and 7, "3_7" is tried, then "7_3", so one entry serves both
				// directions.
				string tmpKey=id1+"_"+id2;
				if(pathMap!=null&&pathMap.ContainsKey(tmpKey)&&pathMap[tmpKey].points!=null)
				return pathMap[tmpKey].points;
				tmpKey=id2+"_"+id1;
				if(pathMap!=null&&pathMap.ContainsKey(tmpKey)&&pathMap[tmpKey].points!=null)
				return pathMap[tmpKey].points;
				return null;
			}
			/// <summary>
			/// Unlike GetPath, returns the entry even when its points are null.
			/// </summary>
			public ScenePathData GetPathData(int id1,int id2)  
			{
				initMap();
				string tmpKey=id1+"_"+id2;
				if(pathMap!=null&&pathMap.ContainsKey(tmpKey))
				return pathMap[tmpKey];
				tmpKey=id2+"_"+id1;
				if(pathMap!=null&&pathMap.ContainsKey(tmpKey))
				return pathMap[tmpKey];
				return null;
			}

			public Dictionary<string,ScenePathData> pathMap;
			
		}
