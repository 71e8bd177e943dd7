/*
 * Button that listens on the tap stream for its own name. When tapped, it glides to its pressed
 * position and fires pressSignals on arrival.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class buttonControl : menuControl
{
	public TapController tapCtrl;
	public SignalSender pressSignals;
	
	Color hightLightColor = new Color(0.5f,0.5f,0.5f,0);
	
	public virtual void OnTap(object tapObjectInfo)
	{
		object info = tapObjectInfo;
		if (!(tapObjectInfo is string))
			info = RuntimeServices.Coerce(info, typeof(string));
		string tName = (string)info;
		if (tName == gameObject.name)
			Apasa();
	}
	
	public virtual void Apasa()
	{
		// A press is ignored while another action is running (actiune is not -1). The value 3
		// marks the press movement handled in Update.
		if (actiune != -1)
			return;
		actiune = 3;
		if (!isPlaying)
			isPlaying = true;
	}
	
	public override void Start()
	{
		base.Start();
		tapCtrl.RegisterButton(gameObject, "OnTap", 0);
	}
	
	public virtual void Awake()
	{
	}
	
	public override void Update()
	{
		base.Update();
		Vector3 mdir = default(Vector3);
		if (actiune == 3)
		{
			// The button counts as arrived when the squared distance drops below 0.00001, which is
			// within about 0.003 units.
			if ((pozApasat - transform.localPosition).sqrMagnitude < 0.00001f)
			{
				isPlaying = false;
				pressSignals.SendSignals(this);
				actiune = -1;
			}
			else
			{
				// Each step is proportional to the remaining offset, so the motion slows as the
				// button nears the target.
				mdir = pozApasat - transform.localPosition;
				if (!isChild)
				{
					// Translate moves along the object's own axes by default, so the offset is
					// first turned into local directions.
					mdir = transform.InverseTransformDirection(mdir);
					transform.Translate((mdir*Viteza*Time.deltaTime));
				}
				else
					transform.localPosition = (transform.localPosition+mdir*Viteza*Time.deltaTime);
			}
		}
	}
}
