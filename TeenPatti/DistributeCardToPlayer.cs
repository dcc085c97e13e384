/*
 * Drives a dealer character and a single flying card. Start clones the card prefab and hides it,
 * takes the Animation on the first child, and starts a coroutine that keeps the dealer idling or
 * glancing sideways whenever no other clip runs. Callers set the source and destination, then call
 * startDistribution, and Update slides the card toward the destination each frame until it
 * arrives. Other callers trigger the dealing, tip, clap and look clips, and can ask whether
 * dealing, tip or clap clips are playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TeenPatti.Structs;
using TeenPatti.UiScripts;
using TeenPatti.Helpers;
using TeenPatti.Utils;
using TeenPatti.NetworkInterface;
using Constants = TeenPatti.Utils.Const;

public class DistributeCardToPlayer : MonoBehaviour {
	
	private Vector3 mSourcePos;
	private Vector3 mDestpos;
	
	/// <summary>
	/// True only while a card is in flight. startDistribution sets it and Update clears it on
	/// arrival.
	/// </summary>
	private bool distirbution;

	public GameObject cardPrefab;
	private GameObject card;
	/// <summary>
	/// Card travel speed in world units per second.
	/// </summary>
	private float speed = 6.0f;
	private Animation anim;
	void Awake()
	{
	}

	void Start(){
		// The card is created here, so startDistribution must not be called before Start has run.
		card = Instantiate(cardPrefab) as GameObject;
		card.SetActive(false);
		// Requires a first child that holds an Animation component, because every clip call goes
		// through it.
		anim = transform.GetChild(0).GetComponent<Animation>();
		StartCoroutine(startDealerAnim());
	}

	public void SetSourcePosition(Vector3 sourcePos)
	{
		mSourcePos = sourcePos;
	}

	public void SetDestinationPosition(Vector3 destPos)
	{
		mDestpos = destPos;
	}
	

	void Update () {
		if(distirbution == false) return;
		float step = speed * Time.deltaTime;
		// MoveTowards never overshoots. Once the remaining distance is within one step it returns
		// the destination itself, so the equality check below succeeds.
		card.transform.position=  Vector3.MoveTowards(card.transform.position, mDestpos, step);
		if(card.transform.position == mDestpos)
		{
			distirbution = false;
			// GameObject.Find only returns active objects, and Unity names prefab instances with a
			// "(Clone)" suffix.
			if(GameObject.Find("cardSingle(Clone)") != null) {
				GameObject.Find("cardSingle(Clone)").SetActive(false);
			}
		}
	}
	
	public void startDistribution()
	{
        AppSettings.Instance.PreviousTimer = 209;
		// Each deal restarts from the source, even if a previous card is still in flight.
		card.transform.position = mSourcePos;
		card.SetActive(true);
		distirbution = true;
	}

	private void startAnim(string name, float speed = 2)
	{
		// The speed is set before the crossfade so the clip plays at that rate from its first
		// frame.
		anim[name].speed = speed;
		anim.CrossFade(name, 0.2f);
	}

	public void PlayAnimationAtIndex(int index)
	{
		int myIndex = TeenPattiViewController.getInstance().getMyIndex();
		if(myIndex > 0)
		{
			// Rotates seat numbers so the local player's seat becomes 1. For example, with myIndex
			// 3 and index 1 the offset is -2 and the sum is -1, which wraps by adding 5 to give 4,
			// so L1 plays; index 3 gives 1, the main clip. Values outside 1..5 may match no case
			// and play nothing.
			int offset = 1 - myIndex;
			int updatedIndex = offset + index;
			if(updatedIndex > 5)
			{
				updatedIndex -= 5;
			}
			else if(updatedIndex < 1)
			{
				updatedIndex += 5;
			}
			index = updatedIndex;
		}

		switch(index)
		{
			case 1:
				startAnim("DealingCardsMain", 2);
				break;
			case 2:
				startAnim("DealingCardsR2", 2);
				break;
			case 3:
				startAnim("DealingCardsR1", 2);
				break;
			case 4:
				startAnim("DealingCardsL1", 2);
				break;
			case 5:
				startAnim("DealingCardsL2", 2);
				break;
		}

	}

	public void startLookRightAnim()
	{
		startAnim(Constants.DEALER_ANIM_LOOK_RIGHT, 1.5f);
	}

	public void startLookLeftAnim()
	{
		startAnim(Constants.DEALER_ANIM_LOOK_LEFT, 1.5f);
	}

	public void startIdleAnim()
	{
		anim.CrossFade(Constants.DEALER_ANIM_IDLE, 0.35f);
	}

	public void startQueuedIdleAnim()
	{
		anim.CrossFadeQueued(Constants.DEALER_ANIM_IDLE, 1.0f);
	}

	public void startThanksTipAnim()
	{
		startAnim(Constants.DEALER_ANIM_THANKS_TIP, 1.5f);
	}

	public void startClapAnim()
	{
		anim.CrossFade(Constants.DEALER_ANIM_CLAP, 0.1f);
	}

	IEnumerator startDealerAnim()
	{
		while(true)
		{
			if(!anim.isPlaying)
			{
				// Values run from 0 to 9. 1 looks left, 2 looks right, and the other eight fall
				// through to idle, each followed by a half-second wait.
				int random = Random.Range(0, 10);

				if(random == 1)
				{
					startLookLeftAnim();
					yield return new WaitForSeconds(0.5f);
				}
				else if(random == 2)
				{
					startLookRightAnim();
					yield return new WaitForSeconds(0.5f);
				}
				else
				{
					startIdleAnim();
					yield return new WaitForSeconds(0.5f);
				}
			}
			else if(anim.IsPlaying(Constants.DEALER_ANIM_LOOK_LEFT) || anim.IsPlaying(Constants.DEALER_ANIM_LOOK_RIGHT))
			{
				// Look clips are left to finish, polling every half second.
				yield return new WaitForSeconds(0.5f);
			}
			else if(isCardDealingAnimPlaying() || anim.IsPlaying(Constants.DEALER_ANIM_THANKS_TIP) || anim.IsPlaying(Constants.DEALER_ANIM_CLAP))
			{
				// Dealing, tip and clap clips are polled more often so the idle loop resumes soon
				// after they end.
				yield return new WaitForSeconds(0.3f);
			}
			else if(anim.IsPlaying(Constants.DEALER_ANIM_IDLE))
			{
				yield return new WaitForSeconds(1.0f);
			}
			else
			{
				// Any other clip is polled every 0.1 seconds.
				yield return new WaitForSeconds(0.1f);
			}
		}
	}

	public bool isCardDealingAnimPlaying(){
		return anim.IsPlaying(Constants.DEALER_ANIM_DEALING_CARD_L1) ||
			   anim.IsPlaying(Constants.DEALER_ANIM_DEALING_CARD_L2) ||
		       anim.IsPlaying(Constants.DEALER_ANIM_DEALING_CARD_R1) ||
			   anim.IsPlaying(Constants.DEALER_ANIM_DEALING_CARD_R2) ||
			   anim.IsPlaying(Constants.DEALER_ANIM_DEALING_CARD_MAIN);
	}

	public bool isThanksTipAnimPlaying()
	{
		return anim.IsPlaying(Constants.DEALER_ANIM_THANKS_TIP);
	}

	public bool isClapAnimPlaying()
	{
		return anim.IsPlaying(Constants.DEALER_ANIM_CLAP);
	}
}
