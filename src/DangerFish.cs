using UnityEngine;

public class DangerFish : MonoBehaviour {

	SpriteAnim anim;
	CharacterBehavior player;
	bool touched;
	// Use this for initialization
	void Start () {
		anim=transform.GetComponent<SpriteAnim>();
	}

	void OnCollisionEnter2D (Collision2D collider){

		if(collider.collider.tag=="Player")
		{
			// Bite starts half a second after contact and is cancelled if the player leaves first;
			// a cycle already under way goes on alone.
			if(!IsInvoking("BitePlayer") && !IsInvoking("BackCover"))
				Invoke("BitePlayer",0.5f);
			player=collider.collider.GetComponent<CharacterBehavior>();
			touched=true;

		}
	}

	void OnCollisionExit2D (Collision2D collider){
		
		if(collider.collider.tag=="Player")
		{
			// Only a pending bite is cancelled. A bite already playing still reaches BackCover.
			CancelInvoke("BitePlayer");
			touched=false;
			
		}
	}

	void BitePlayer ()
	{
		anim.StopAnim();
		anim.playStyle=AnimPalyStyle.Once;
		// Reversing the frames plays the bite; BackCover reverses them back for the idle loop.
		anim.ReverseSprites();
		anim.playSpeed=0.5f;
		anim.MaxFrame=anim.m_sprites.Length;
		anim.InitSprite();
		anim.ManualStart();
		Invoke("BackCover",1.5f);
	}

	void BackCover ()
	{

		// Damages the player cached on the last entering contact.
		player.TakeDamage(1,this.gameObject);
		
		anim.StopAnim();
		anim.playStyle=AnimPalyStyle.Loop;
		anim.ReverseSprites();
		anim.playSpeed=0.1f;
		anim.MaxFrame=anim.m_sprites.Length;
		anim.InitSprite();
		anim.ManualStart();
		
		// While in contact the cycle repeats: 2 s idle, 0.5 s wait after the bite starts, 1.5 s to
		// damage.
		if(touched)
			Invoke("BitePlayer",2);
	}
}
