/*
 * One row of the city log, showing a city name and its count.
 */
using UnityEngine;

public class NoteLog : MonoBehaviour {
	[SerializeField]
	UILabel m_LabelCity;
	[SerializeField]
	UILabel m_LabelCount;

	public void Set(string city,int count){
		m_LabelCity.text = city ;
		m_LabelCount.text = count.ToString();
	}
}
