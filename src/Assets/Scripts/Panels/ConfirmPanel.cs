/*
 * Confirmation panel that holds a message. Awake sets its slide and scale targets, SetLabel
 * changes the text, and SetHorizontalPos moves the panel to a chosen column.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ConfirmPanel	:	PanelsBase	{
	
	public tk2dTextMesh label;
	
	public override void Awake()
	{
		animSpeed = 0.5f;
		
		float _panelSizeRatio = PanelManager.GetInstance().panelSizeRatio;
		visibleDestPos = new Vector3( 0, 60.0f, -270.0f);
		hiddenDestPos = new Vector3( 0, -1100.0f, -270.0f);
		scaleToVisible = new Vector3( _panelSizeRatio, _panelSizeRatio, 1.0f);
		scaleToHidden = new Vector3(0.1f, 0.1f, 0.1f);
	}
	
	public virtual void SetLabel(string message)
	{
		if (label != null)
		{
			label.text = message;
			// tk2d text meshes only show new text after Commit rebuilds the mesh.
			label.Commit();
		}
	}
	
	public virtual void SetHorizontalPos(float xPos)
	{
		// Both targets get the same x, so the panel slides straight up and down at that column.
		visibleDestPos.x = xPos;
		hiddenDestPos.x = xPos;
	}
}
