/*
 * Holds one grid cell: its world spawn point, a plantable flag, and the plant on it, which is null
 * when the cell is empty.
 */
using UnityEngine;

public class SoilTile
{
	private bool m_plantable;
	private Plant m_planted;
	private Vector3 m_spawnPoint;
	
	public SoilTile(Vector3 spawnPoint, bool plantable)
	{
		m_spawnPoint = spawnPoint;
		m_plantable = plantable;
		m_planted = null;
	}
	
	public bool plantable
	{
		get
		{
			return m_plantable;
		}
		set
		{
			m_plantable = value;
		}
	}
	
	public Plant planted
	{
		get
		{
			return m_planted;
		}
		set
		{
			m_planted = value;
		}
	}
	
	public Vector3 spawnPoint
	{
		get
		{
			return m_spawnPoint;
		}
		set
		{
			m_spawnPoint = value;
		}
	}
}
