using UnityEngine;

/// <summary>
/// Container whose children place themselves (the Proc tray puts each food at a random spot),
/// so it lays nothing out.
/// </summary>
public class UIGridSmart : MonoBehaviour
{
}
