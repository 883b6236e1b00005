/*
 * Maps the children of one object to keys made from the digits in their names, so other code can
 * fetch a point by key through the indexer. The map is built on first use. SetToPoint moves GO to
 * the point named by Point.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Text.RegularExpressions;

public class MissionaPoints : MonoBehaviour {

	public static MissionaPoints _instance = null;
	public static MissionaPoints instance
	{
		get
		{
			// Unity's bool conversion treats a destroyed instance as false, so the search runs
			// again in that case.
			if(!_instance)
			{
				_instance = FindObjectOfType<MissionaPoints>();
			}
			return _instance;
		}
	}
	[ContextMenu("Init")]
	void Init()
	{
		Points = new Dictionary<string, Transform>();
		points = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);

			// The first run of digits becomes the key, so "Point12b" gives "12". Two children with
			// the same number make Add throw.
			string title = Regex.Match(child.name , @"[0-9]+").Value;

			Points.Add(title, child);
			points.Add(child);
		}
		PrintDict();
	}
	public Dictionary<string , Transform> Points;
	public List<Transform> points;
	[ContextMenu("Set tO point ")]
	public void SetToPoint()
	{
		if (Points == null) {
			Init ();
		}
		if (GO) {
			GO.transform.position = this [Point].position;
		}
	}

	void PrintDict()
	{
		string s = String.Empty;
		foreach(var v in Points)
		{
			s += string.Format("[{0}] = {1} \n", v.Key , v.Value);

		}

	}

	public Transform this [string Key]
	{
		get{
			// Building the map here as well lets the indexer work before SetToPoint is ever
			// called.
			if( Points == null)
			{
				Init();
			}
			if(Points.ContainsKey(Key))
			{
				return Points[Key];
			}else
			{
				// A key that is not in the map returns null instead of throwing.
				return null;
			}
		}
	}

	public GameObject GO;
	public string Point = "1";
}
