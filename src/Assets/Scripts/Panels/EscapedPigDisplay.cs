/*
 * Shows up to eight pig icons that switch to an "escaped" sprite according to
 * GameManager.stolenTreasures. Start clones the one assigned sprite seven times, placing each 60
 * world units further right, and looks up both sprite ids by name. UpdateDisplay and ResetDisplay
 * need Start to have run with piggySprite set, because until then sprites is null.
 */
using UnityEngine;

[System.Serializable]
public class EscapedPigDisplay	:	MonoBehaviour
{	
	public Transform piggySprite;
	public string normalImage;
	public string escapedImage;
	
	private tk2dBaseSprite baseSprite;
	private int normalId;
	private int escapedId;
	
	private Transform[] sprites;
		
	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
		if (piggySprite != null)
		{
			sprites = new Transform[8];
			
			sprites[0] = piggySprite;
			
			for (int i=1; i<sprites.Length; i++)
			{
				sprites[i] = Instantiate(piggySprite, new Vector3(piggySprite.position.x + i*60, piggySprite.position.y, piggySprite.position.z), Quaternion.identity) as Transform;
				sprites[i].parent = this.transform;
			}
			
			baseSprite = piggySprite.GetComponent(typeof(tk2dBaseSprite)) as tk2dBaseSprite;
			normalId = baseSprite.GetSpriteIdByName(normalImage);
			escapedId = baseSprite.GetSpriteIdByName(escapedImage);
		}
	}
	
	public virtual void UpdateDisplay()
	{
		int _numberOfEscapedPigs = GameManager.GetInstance().stolenTreasures;
		
		if (_numberOfEscapedPigs > 0)
		{
			// The count becomes the last escaped index, so 3 stolen marks icons 0 to 2 as escaped.
			_numberOfEscapedPigs--;
			for (int i=0; i<sprites.Length; i++)
			{
				if (i <= _numberOfEscapedPigs)
					(sprites[i].GetComponent(typeof(tk2dBaseSprite)) as tk2dBaseSprite).spriteId = escapedId;
				else
					(sprites[i].GetComponent(typeof(tk2dBaseSprite)) as tk2dBaseSprite).spriteId = normalId;
			}
		} else {
			ResetDisplay();
		}
	}
	
	public virtual void ResetDisplay()
	{
		for (int i=0; i<sprites.Length; i++)
			(sprites[i].GetComponent(typeof(tk2dBaseSprite)) as tk2dBaseSprite).spriteId = normalId;
	}
}
