/*
 * Steps a selection through a grid's children and scrolls the enclosing draggable panel to match.
 * Start caches the children in order and selects the first. Next and Prev move the selection by
 * one and set the panel's drag fraction.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestScript : MonoBehaviour { public UIGrid grid;
	
	private UIDraggablePanel panel;
	private GameObject selected;

	private List<GameObject> objects = new List<GameObject>();

	void Start()
	{
		panel = NGUITools.FindInParents<UIDraggablePanel>(grid.gameObject);

		for (int i = 0 ; i < grid.transform.childCount ; i++)
		{
			objects.Add( grid.transform.GetChild(i).gameObject );
		}
		
		// An empty grid leaves selected null, so GetItemIndex returns 0.
		if (objects.Count > 0) selected = objects[0];
	}

	void Select (GameObject itemSelected)
	{
		print(itemSelected);
	}
	
	private int GetItemIndex(GameObject item)
	{
		int index = 0;

		if (selected != null)
		{
			// FindIndex gives -1 for an item not in the list, and Next then moves to index 0.
			index = objects.FindIndex (obj => obj == item );
		}

		return index;
	}
	
	void Next () 
	{
		int index = GetItemIndex(selected);
		if (index + 1 < objects.Count)
		{
			index++;
			selected = objects[index];
			Debug.Log("NEXT: "+selected+" = "+index);
				
			// The drag amount is a 0–1 fraction: 0 shows the first cell, 1 the last.
			float dragAmount = (float)index / (objects.Count - 1);
			panel.SetDragAmount(dragAmount, 0f, false);
		}
	}

	void Prev()
	{
		int index = GetItemIndex(selected);
		if (index - 1 >= 0)
		{
			index--;
			selected = objects[index];
			Debug.Log("PREV: "+selected+" = "+index);
			
			float dragAmount = (float)index/(objects.Count - 1);
			
			Debug.Log(dragAmount);
			panel.SetDragAmount(dragAmount, 0f, false);
		}
	}
}
