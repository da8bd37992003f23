using UnityEngine;
using System.Collections;

/**
 * Simple frame by frame animation using the Atlas and its Sprites.
 * **/
public class SpriteAnimation : MonoBehaviour
{
	public DeprecatedSprite         sprite;						// the source of the animation
	public string[] 		spriteNameList;			// animate using these sprites from the Atlas
	public float 			frameTime;				// time between each frame
	public bool				animateOnStart	= false;	
	[SerializeField]
	protected int 			currFrame;
	protected float			lastFrameTime;

	void Start()
	{
	}
	
	void OnEnable() 
	{
		if(animateOnStart)
			StartCoroutine(Animate());
    }
	
	public IEnumerator Animate()
	{
		currFrame = 0;
		// Frame 0 is shown at once rather than after the first frameTime.
		sprite.RefreshRenderer(spriteNameList[currFrame]);
		lastFrameTime = Time.time;
		
		// Loops while the component is enabled; each frame checks the elapsed time and wraps to
		// frame 0 after the last sprite.
		while(enabled)
		{
			if(Time.time - lastFrameTime >= frameTime)
			{
				currFrame++;
				if(currFrame == spriteNameList.Length)
					currFrame = 0;
				sprite.RefreshRenderer(spriteNameList[currFrame]);
				lastFrameTime = Time.time;
			}
			
			yield return null;
		}
	}
}
