/*
 * Restores tamed allies from PlayerPrefs at startup and saves the set again whenever one is tamed.
 * Init tames each saved index, then creates the children that StaticData reports through the
 * player. It lines up tamed allies in a row behind the player and the children in a second row
 * further back. The saved value is a comma list of indexes into allies, so the order of that list
 * must stay the same between sessions.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class AllyController : MonoBehaviour {

	public List<Ally> allies;

	readonly char[] separator = new char[]{ ',' };

	public void Init()
	{
		int point = 0;
		int[] data = GetTamedAlliesID ();
		PlayerController player = MainConroller.Instance.player;
		Transform player_trans = player.transform;
		if (data != null) {
			for (int i = 0; i < data.Length; i++) {

				// Saved values index allies directly, so a stored index at or beyond allies.Count
				// throws.
				allies [data [i]].AddToHerd ();

			}
		}
		List<Ally> childs = new List<Ally> ();
		for (int i = 0; i < StaticData.ally_info.ChildCount; i++) {
			childs.Add(player.MakeBaby (allies [i]));
		}

		foreach (Ally child in allies) {
			child.OnTame += (obj) =>
			{
				SaveTamedAlliedID();
					
			};
			if (child.ally) {
				// point counts 1, 2, 3 and so on, giving sideways offsets of -30, -15, 0, 15 and
				// so on along right. Every tamed ally sits 25 units behind the player.
				child.transform.position = player_trans.position + player_trans.forward * -25 + player_trans.right * (++point - 3)*15;
			}

		}
		point = 0;
		foreach (Ally child in childs) {
			// Children are spaced 10 units apart, starting at the player's line (0, 10, 20), and
			// 50 units behind.
			child.transform.position = player_trans.position + player_trans.forward * -50 + player_trans.right * (++point - 1)* 10;
		}
	}

	int[] GetTamedAlliesID()
	{

		string savedMonstersString = PlayerPrefs.GetString ("TamedAllies" , string.Empty);
		if(savedMonstersString == string.Empty){return null;}

		string[] monstersFromString = savedMonstersString.Split(separator);



		// Each comma-separated piece becomes one index, so "0,2,4" gives [0, 2, 4].
		return monstersFromString.Select(s => int.Parse(s)).ToArray();
	}

	void SaveTamedAlliedID()
	{
		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < allies.Count; i++) {
			if (allies [i].ally) {
				sb.Append (i.ToString ());
				sb.Append (separator);
			}
		}
		// Removes the trailing comma left by the last Append, so "0,2," becomes "0,2".
		sb.Remove (sb.Length - 1, 1);
		PlayerPrefs.SetString ("TamedAllies", sb.ToString ());
	}

	[ContextMenu("ClearAllyData")]
	public void ClearAllyData()
	{
		PlayerPrefs.SetString ("TamedAllies", string.Empty);
		PlayerPrefs.SetInt ("ChildCount", 0);
		PlayerPrefs.SetInt ("AllyCount", 0);
	}

	[ContextMenu("MaxAllies")]
	public void MaxAllies()
	{
		// Marks allies 0 to 4 as tamed, so allies needs at least five entries.
		PlayerPrefs.SetString ("TamedAllies", "0,1,2,3,4");
		PlayerPrefs.SetInt ("ChildCount", 3);
		PlayerPrefs.SetInt ("AllyCount", 5);
	}
}
