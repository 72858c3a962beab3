/*
 * Journal cell that holds one name object per page and a question-mark object. While the pointer
 * is over it, it shows the current page's name unless the question mark is active.
 */
using UnityEngine;
using System.Collections.Generic;
using TorviVia.NaturalLanguage;

public class PlantJournalEntry : MonoBehaviour
{
	public DisplayPlantJournal m_plantJournal;
	private List<GameObject> names = new List<GameObject>();
	private GameObject questionMark;
	
	void Awake()
	{
		names.Add(transform.Find("Name0").gameObject);
		names.Add(transform.Find("Name1").gameObject);
		names.Add(transform.Find("Name2").gameObject);
		questionMark = transform.Find("QuestionMark").gameObject;
	}

	void Start()
	{
		DisableAllNames();
	}
	
	public void DisableAllNames()
	{
		names.Each(name => name.SetActiveRecursively(false));
	}
	
	void OnMouseOver()
	{
		if (!questionMark.active)
		{
			// pageNumber indexes the three names found in Awake, so it must be 0 to 2.
			names[m_plantJournal.pageNumber].SetActiveRecursively(true);
		}
	}
	
	void OnMouseExit()
	{
		// Hides only the current page's name. Names left on by other pages are cleared by
		// DisableAllNames.
		names[m_plantJournal.pageNumber].SetActiveRecursively(false);
	}
	
	public void OnDeselect()
	{
		names[m_plantJournal.pageNumber].SetActiveRecursively(false);
	}
}
