using UnityEngine;

// clasa folosita pt fiecare obiect in parte

[System.Serializable]
public class RewardItem {
	public string 		@string; 			// textul
	public Vector2 		finalPos; 			// pozitia finala
	public Vector2 		pos; 				// pozitia actuala
	public float 		size = 0.1f; 		// marimea
	public float 		finalSize = 1f; 	// marimea maxima
	public float 		speedGrow = 2f; 	// viteza de crestere
	public float 		speedTranslate = 2f; // viteza de translatare
	public float 		alpha; 				// alpha curent
	public float 		keepDelay = 0.3f; 	// cat sa pastreze forma actuala
	public Color		outlineColor; 		// culoarea text outline

	public int  		type; 				// 0 - heart 1 - soul
	public int  		rewardAmmount; 		// cat e premiul
	public float  		rewardSpeed; 		// speed it will float until it decays
	
	/// <summary>
	/// Phases: grow to finalSize, wait keepDelay, then either shrink in place or fly to finalPos.
	/// </summary>
	private bool 		sizeGoingUp = true; // aici trebuie miscat textul (caz patologic)
	private float 		maxLength; 			// distanta initiala
	private bool  		inPlace; 			// if the initial position is the same as the final position
	
	// ENV:  stringL => textul
	// posL => pozitia actuala
	// finalPosL => pozitia finala
	// sizeL => marimea actuala
	// finalSizeL => marimea maxima
	// speedGrowL => viteza cu care creste
	// speedTranslateL => cu care se transleza
	// delay => cat sta pe loc
	// type => heart or free souls
	// speed => speed it will float upward after it stops
	// reward => how much it rewards
	public RewardItem(string stringL, Vector2 posL, Vector2 finalPosL, float sizeL,float finalSizeL, float speedGrowL, float speedTranslateL, float delay, Color lOutlineColor, int lType, int lreward, float speed)
	{
		@string = stringL;
		pos = posL;
		finalPos = finalPosL;
		size = sizeL;
		finalSize = finalSizeL;
		speedGrow = speedGrowL;
		speedTranslate = speedTranslateL;
		keepDelay = delay;
		outlineColor = lOutlineColor;
		rewardSpeed = speed;
		type = lType;
		rewardAmmount = lreward;
		if(finalPos == pos)
			inPlace = true;
		alpha = 1;
		sizeGoingUp = true;
		// Squared distance, so alpha in doUpdate compares squared distances.
		maxLength = (finalPos-pos).sqrMagnitude;
	} // Constructor
	
	// doUpdate: face calculele pentru actualizarea obiectului
	virtual public bool  doUpdate() 
	{
		if(sizeGoingUp)
		{
			if(size<finalSize)
				size += Time.deltaTime*speedGrow;
			else
				sizeGoingUp = false;
		}else{
			if(keepDelay>0)
				keepDelay-=Time.deltaTime;
			else
			{
				if(inPlace)
				{
					// In-place items fade with their size and finish when size is 0.1 or less.
					alpha = size;
					if(size>0.1f)
						size-=Time.deltaTime*speedGrow;
					else
						return true;
				} else {
					Vector2 diff = (finalPos - pos);
					float distSq = diff.sqrMagnitude;
					// Alpha runs from 1.1 at the start down toward 0.1 on arrival. Below 0.11, or
					// within 0.1 squared distance, the item finishes.
					alpha = 0.1f+distSq/maxLength;
					if(distSq<0.1f || alpha<0.11f)
						return true;
					diff.Normalize();
					if(distSq > 0.5f)
						distSq = 0.5f;
					// Divides by the squared distance clamped to at most 0.5, so steps get faster
					// near the target. At 0.25 the step is 4 times speedTranslate.
					diff/=distSq;
					if(size > 0.8f)
						size-=Time.deltaTime*speedGrow;
					pos+=diff*Time.deltaTime*speedTranslate;
				} // else
			} // else
		} // else
		return false;
	} // doUpdate

} // RewardItem
