/// <summary>
/// Menu label driven entirely by menuControl's Start and Update; its own Awake does nothing.
/// </summary>
[System.Serializable]
public class labelControl : menuControl
{
	public override void Start()
	{
		// Behaves exactly as menuControl.
		base.Start();
	}
	
	public virtual void Awake()
	{
	}
	
	public override void Update()
	{
		base.Update();
	}
}
