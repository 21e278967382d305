/*
 * Serializable button whose overridden press handler is empty, so pressing it does nothing.
 */
using System;

[Serializable]
public class FireWithFluffy : BasicButton
{
	public FireWithFluffy()
	{
	}

	public override void OnButtonPress ()
	{
	}
}
