using System;
using UnityEngine;

/// <summary>
/// Unset fields default to ACTIVE, the zero value; Unity saves the integer.
/// </summary>
[Serializable]
public enum FinalBossState
{
	ACTIVE,
	INACTIVE,
	BECOME_ACTIVE,
	BECOME_INACTIVE,
}

/// <summary>
/// Order runs clockwise from top left.
/// </summary>
[Serializable]
public enum HandDirections
{
	TL,	//top left
	TR,	//top right
	BR,	//bottom right
	BL,	//bottom left
}
