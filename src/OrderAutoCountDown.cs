/*
 * Countdown that formats its remaining time as hours, minutes and seconds.
 */
using UnityEngine;

public class OrderAutoCountDown : AutoCountDown
{
#region Methods
#region Override

	override protected void SetText()
    {
		SSTimeTool.SetTimeLabelHourMinuteSeconds(
			m_Label, m_Time, 
			Global.SecondChar, string.Empty);
    }
#endregion
#endregion
}
