// Stand-in for NGUI's infinite list add-on: one child row with a UILabel per item.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InfiniteListPopulator : MonoBehaviour
{
	public List<GameObject> rows = new List<GameObject>();

	public virtual void Init(ArrayList items)
	{
		foreach (GameObject row in rows)
		{
			Destroy(row);
		}
		rows.Clear();
		for (int i = 0; i < items.Count; i++)
		{
			GameObject row = new GameObject("Row" + i);
			row.transform.SetParent(transform);
			row.AddComponent<UILabel>().text = RowText(items[i]);
			rows.Add(row);
		}
	}

	protected virtual string RowText(object item)
	{
		return item.ToString();
	}
}
