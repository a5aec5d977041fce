using UnityEngine;

//Custom Help window in inspector. Can be locked/unlocked.

public class CFX_InspectorHelp : MonoBehaviour
{	
	public bool Locked;
	public string Title;
	public string HelpText;
	public int MsgType;
	
	/// <summary>
	/// Adds an inspector context menu item to clear Locked. Nothing in this class sets it back to
	/// true.
	/// </summary>
	[ContextMenu("Unlock editing")]
	private void Unlock()
	{
		Locked = false;
	}
}
